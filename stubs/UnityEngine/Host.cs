// Stand-in only (Unity has no such class): what the Unity player does around the game's scripts, set and run
// by whoever drives the frames (the example, the tests). It wakes the scene, runs frames at a fixed step
// (Start, Update, coroutines, delayed destroys), holds the input, the screen size, the save folder and the
// prefabs that Resources.Load serves, and clears all of it for a fresh scene.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<Transform> Roots = new List<Transform>();
        static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<GameObject, float>> Doomed = new List<KeyValuePair<GameObject, float>>();
        internal static readonly Dictionary<string, Object> Prefabs = new Dictionary<string, Object>();

        public static float FrameStep = 1f / 60f;
        internal static int Frame { get; private set; }
        public static bool Playing { get; private set; }
        public static bool QuitRequested { get; internal set; }

        public static int ScreenWidth = 480, ScreenHeight = 800;
        public static string PersistentDataPath = Path.GetTempPath();
        public static Vector3 MousePosition;
        public static Touch[] Touches = new Touch[0];
        internal static readonly HashSet<KeyCode> Held = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> Down = new HashSet<KeyCode>();

        // Clears the scene, the prefabs, time and input: a fresh launch.
        public static void Reset()
        {
            Roots.Clear();
            Coroutines.Clear();
            Doomed.Clear();
            Prefabs.Clear();
            Held.Clear();
            Down.Clear();
            Touches = new Touch[0];
            Playing = QuitRequested = false;
            Frame = 0;
            Time.time = Time.deltaTime = 0;
            Time.timeScale = 1;
        }

        // Registers a prefab under its Resources path; it leaves the scene.
        public static void Prefab(string path, GameObject prefab)
        {
            Roots.Remove(prefab.transform);
            Prefabs[path] = prefab;
        }

        public static void Press(KeyCode key)
        {
            Held.Add(key);
            Down.Add(key);
        }

        public static void Release(KeyCode key)
        {
            Held.Remove(key);
        }

        // Wakes the scene built so far as a loaded scene: Awake of all, then Start of all.
        public static void Wake()
        {
            Playing = true;
            List<MonoBehaviour> all = Behaviours();
            foreach (MonoBehaviour behaviour in all)
                behaviour.Wake();
            foreach (MonoBehaviour behaviour in all)
                StartOnce(behaviour);
        }

        public static void Step()
        {
            Frame++;
            Time.deltaTime = FrameStep * Time.timeScale;
            Time.time += Time.deltaTime;
            List<MonoBehaviour> all = Behaviours();
            foreach (MonoBehaviour behaviour in all)
            {
                behaviour.Wake();
                StartOnce(behaviour);
            }
            foreach (MonoBehaviour behaviour in all)
                if (behaviour != null && behaviour.enabled && behaviour.gameObject.activeInHierarchy)
                    behaviour.Call("Update");
            foreach (Coroutine coroutine in Coroutines.ToList())
            {
                if (coroutine.Owner == null)
                    coroutine.Done = true;
                else if (!coroutine.Done && coroutine.Owner.gameObject.activeInHierarchy && Frame >= coroutine.Frame && Time.time >= coroutine.Time)
                    Advance(coroutine);
            }
            Coroutines.RemoveAll(c => c.Done);
            foreach (KeyValuePair<GameObject, float> doomed in Doomed.Where(d => d.Value <= Time.time).ToList())
            {
                Doomed.Remove(doomed);
                DestroyNow(doomed.Key);
            }
            Down.Clear();
        }

        // Runs frames for that much game time.
        public static void Run(float seconds)
        {
            float end = Time.time + seconds;
            while (Time.time < end && !QuitRequested)
                Step();
        }

        static void StartOnce(MonoBehaviour behaviour)
        {
            if (behaviour == null || behaviour.started || !behaviour.enabled || !behaviour.gameObject.activeInHierarchy)
                return;
            behaviour.started = true;
            behaviour.Call("Start");
        }

        static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> all = new List<MonoBehaviour>();
            foreach (Transform root in Roots.ToList())
                root.Collect(all, false);
            return all;
        }

        // Every object of the scene, depth first.
        public static IEnumerable<Transform> Walk()
        {
            List<Transform> all = new List<Transform>();
            foreach (Transform root in Roots.ToList())
                root.Collect(all, true);
            return all;
        }

        internal static Coroutine Start(Coroutine coroutine)
        {
            Coroutines.Add(coroutine);
            Advance(coroutine);
            return coroutine;
        }

        internal static void Stop(Predicate<Coroutine> match)
        {
            foreach (Coroutine coroutine in Coroutines.FindAll(match))
                coroutine.Done = true;
        }

        // Runs a coroutine to its next yield: null and WaitForEndOfFrame resume the next frame, WaitForSeconds after that much game time.
        static void Advance(Coroutine coroutine)
        {
            if (!coroutine.Routine.MoveNext())
            {
                coroutine.Done = true;
                return;
            }
            WaitForSeconds wait = coroutine.Routine.Current as WaitForSeconds;
            coroutine.Frame = Frame + 1;
            coroutine.Time = wait == null ? 0 : Time.time + wait.Seconds;
        }

        internal static void ScheduleDestroy(GameObject target, float time)
        {
            Doomed.Add(new KeyValuePair<GameObject, float>(target, time));
        }

        static void DestroyNow(GameObject target)
        {
            if (target.destroyed)
                return;
            Transform transform = target.transform;
            List<Transform> all = new List<Transform>();
            transform.Collect(all, true);
            foreach (MonoBehaviour behaviour in transform.GetComponentsInChildren<MonoBehaviour>(true))
                if (behaviour.awoken)
                    behaviour.Call("OnDestroy");
            foreach (Transform t in all)
                t.gameObject.destroyed = true;
            (transform.parent == null ? Roots : transform.parent.children).Remove(transform);
        }
    }
}
