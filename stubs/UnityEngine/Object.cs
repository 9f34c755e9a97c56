// Plain stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component,
// Behaviour, MonoBehaviour, Transform, RectTransform, coroutines): own code written from the game's calls,
// run headless by Host. Only the members that the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        string objectName;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        internal virtual bool Gone { get { return false; } }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.Gone;
            bool bNull = (object)b == null || b.Gone;
            if (aNull || bNull)
                return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            // Only a GameObject can be copied in this stub. Unity also takes a component and
            // returns that component on the clone.
            GameObject copy = GameObject.Copy((GameObject)(Object)original, null);
            copy.name = original.name + "(Clone)";
            if (Host.Playing)
                copy.WakeAll();
            return (T)(Object)copy;
        }

        public static void Destroy(Object obj, float t = 0)
        {
            // Only a GameObject can be destroyed in this stub, because a Component argument fails
            // the cast. Unity also accepts a component and removes just that component.
            Host.ScheduleDestroy((GameObject)obj, Time.time + t);
        }

        public static void DestroyObject(Object obj, float t = 0)
        {
            Destroy(obj, t);
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed;
        bool active = true;

        public Transform transform { get; private set; }

        public GameObject gameObject { get { return this; } }

        public GameObject(string name)
        {
            this.name = name;
            // Every object gets a RectTransform in this stub, whereas Unity gives non-UI objects a
            // plain Transform.
            transform = new RectTransform();
            transform.gameObject = this;
            components.Add(transform);
            Host.Roots.Add(transform);
        }

        internal override bool Gone { get { return destroyed; } }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            // Activating wakes scripts not yet awoken, but no OnEnable or OnDisable is ever called
            // here, unlike Unity.
            active = value;
            if (value && Host.Playing)
                WakeAll();
        }

        internal void WakeAll()
        {
            foreach (MonoBehaviour behaviour in GetComponentsInChildren<MonoBehaviour>())
                behaviour.Wake();
        }

        public T AddComponent<T>() where T : Component
        {
            if (typeof(T).IsInstanceOfType(transform))
                return (T)(Component)transform;
            // A script without a parameterless constructor (SpawnBlock) is still made, as Unity does, without running one.
            T component = typeof(T).GetConstructor(Type.EmptyTypes) != null
                ? (T)Activator.CreateInstance(typeof(T))
                : (T)RuntimeHelpers.GetUninitializedObject(typeof(T));
            component.gameObject = this;
            components.Add(component);
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (behaviour != null && Host.Playing && activeInHierarchy)
                behaviour.Wake();
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return transform.GetComponentsInChildren<T>(includeInactive);
        }

        // Finds an active object by name, or by a path such as "Canvas/Windows/Shop Window".
        public static GameObject Find(string name)
        {
            string[] parts = name.Split(new char[] { '/' }, 2);
            foreach (Transform t in Host.Walk())
            {
                if (t.name != parts[0] || !t.gameObject.activeInHierarchy)
                    continue;
                Transform end = parts.Length == 1 ? t : t.FindChild(parts[1]);
                if (end != null && end.gameObject.activeInHierarchy)
                    return end.gameObject;
            }
            return null;
        }

        internal static GameObject Copy(GameObject source, Transform parent)
        {
            GameObject copy = new GameObject(source.name);
            copy.active = source.active;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localEulerAngles = source.transform.localEulerAngles;
            copy.transform.localScale = source.transform.localScale;
            if (parent != null)
                copy.transform.SetParent(parent);
            foreach (Component component in source.components.Skip(1))
                copy.components.Add(component.CopyTo(copy));
            foreach (Transform child in source.transform.children)
                Copy(child.gameObject, copy.transform);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        internal override bool Gone { get { return gameObject.destroyed; } }

        internal virtual Component CopyTo(GameObject owner)
        {
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            transform.Collect(found, includeInactive);
            return found.ToArray();
        }
    }

    public class Behaviour : Component
    {
        bool disabled;

        public bool enabled { get { return !disabled; } set { disabled = !value; } }
    }

    public class MonoBehaviour : Behaviour
    {
        static readonly Dictionary<string, MethodInfo> Methods = new Dictionary<string, MethodInfo>();
        internal bool awoken, started;

        internal override Component CopyTo(GameObject owner)
        {
            MonoBehaviour copy = (MonoBehaviour)base.CopyTo(owner);
            copy.awoken = copy.started = false;
            return copy;
        }

        internal void Wake()
        {
            if (awoken)
                return;
            awoken = true;
            Call("Awake");
        }

        internal void Call(string method)
        {
            MethodInfo info = Find(method);
            if (info != null)
                info.Invoke(this, null);
        }

        MethodInfo Find(string method)
        {
            string key = GetType().FullName + "." + method;
            MethodInfo info;
            if (!Methods.TryGetValue(key, out info))
            {
                info = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                Methods[key] = info;
            }
            return info;
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Host.Start(new Coroutine { Owner = this, Routine = routine });
        }

        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            MethodInfo method = Find(methodName);
            IEnumerator routine = (IEnumerator)method.Invoke(this, method.GetParameters().Length == 0 ? null : new object[] { value });
            return Host.Start(new Coroutine { Owner = this, Routine = routine, Name = methodName });
        }

        public void StopCoroutine(IEnumerator routine)
        {
            Host.Stop(c => c.Owner == this && c.Routine == routine);
        }

        public void StopCoroutine(string methodName)
        {
            Host.Stop(c => c.Owner == this && c.Name == methodName);
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour Owner;
        internal IEnumerator Routine;
        internal string Name;
        internal int Frame;
        internal float Time;
        internal bool Done;
    }

    public class WaitForSeconds
    {
        internal readonly float Seconds;

        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }
    }

    public class WaitForEndOfFrame
    {
    }

    public enum Space
    {
        World,
        Self
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        Vector3 eulerAngles;

        internal Transform()
        {
            localScale = Vector3.one;
        }

        public Vector3 localPosition { get; set; }

        public Vector3 localScale { get; set; }

        // Read back in [0, 360), as Unity does.
        public Vector3 localEulerAngles
        {
            get { return new Vector3(Wrap(eulerAngles.x), Wrap(eulerAngles.y), Wrap(eulerAngles.z)); }
            set { eulerAngles = value; }
        }

        public Vector3 position
        {
            // World position here is the sum of the parents' positions, ignoring their rotation
            // and scale, which Unity applies.
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        public Transform parent { get { return parentTransform; } }

        public int childCount { get { return children.Count; } }

        List<Transform> Siblings { get { return parentTransform == null ? Host.Roots : parentTransform.children; } }

        static float Wrap(float angle)
        {
            angle %= 360f;
            return angle < 0 ? angle + 360f : angle;
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        // Transform.Find of Unity's older API: a child by name, or a path "a/b"; inactive children too.
        public Transform FindChild(string name)
        {
            Transform found = this;
            foreach (string part in name.Split('/'))
            {
                found = found.children.FirstOrDefault(child => child.name == part);
                if (found == null)
                    return null;
            }
            return found;
        }

        /// <summary>
        /// worldPositionStays is ignored: the local position is kept, so the world position moves.
        /// Unity by default keeps the world position.
        /// </summary>
        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Siblings.Remove(this);
            parentTransform = newParent;
            Siblings.Add(this);
        }

        public void SetAsLastSibling()
        {
            Siblings.Remove(this);
            Siblings.Add(this);
        }

        /// <summary>
        /// relativeTo is ignored, and the angles are simply added to the stored Euler angles. Unity
        /// rotates about world or local axes.
        /// </summary>
        public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo = Space.Self)
        {
            eulerAngles = eulerAngles + new Vector3(xAngle, yAngle, zAngle);
        }

        /// <summary>
        /// This moves in the parent's space whatever relativeTo says. With Space.Self, Unity moves
        /// along the object's own rotated axes.
        /// </summary>
        public void Translate(Vector3 translation, Space relativeTo = Space.Self)
        {
            localPosition = localPosition + translation;
        }

        internal void Collect<T>(List<T> found, bool includeInactive)
        {
            if (!includeInactive && !gameObject.activeInHierarchy)
                return;
            found.AddRange(gameObject.components.OfType<T>());
            foreach (Transform child in children.ToList())
                child.Collect(found, includeInactive);
        }
    }

    public class RectTransform : Transform
    {
    }
}
