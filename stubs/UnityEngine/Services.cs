// Plain stand-in for Unity's engine services (Time, Input, Screen, Application, Debug, Resources, WWW) and
// assets and components (TextAsset, AudioSource, AudioClip, Animator, RuntimeAnimatorController), headless:
// what Host sets is what they report. Only the members that the game's scripts call.
using System;
using System.IO;
using System.Linq;
using System.Net;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }

        public static float deltaTime { get; internal set; }

        public static float timeScale { get; set; }
    }

    public static class Input
    {
        public static Vector3 mousePosition { get { return Host.MousePosition; } }

        public static Touch[] touches { get { return Host.Touches; } }

        public static int touchCount { get { return Host.Touches.Length; } }

        public static Touch GetTouch(int index)
        {
            return Host.Touches[index];
        }

        public static bool GetKey(KeyCode key)
        {
            return Host.Held.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return Host.Down.Contains(key);
        }
    }

    public static class Screen
    {
        public static int width { get { return Host.ScreenWidth; } }

        public static int height { get { return Host.ScreenHeight; } }
    }

    public static class Application
    {
        public static bool isMobilePlatform { get { return false; } }

        public static string persistentDataPath { get { return Host.PersistentDataPath; } }

        // No browser here: the URL is printed.
        public static void OpenURL(string url)
        {
            Console.WriteLine("OpenURL: " + url);
        }

        public static void Quit()
        {
            Host.QuitRequested = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.Error.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + message);
        }
    }

    public static class Resources
    {
        // What the host registered under that path, else a text file of the game's Resources folder, else null.
        public static Object Load(string path)
        {
            Object found;
            if (Host.Prefabs.TryGetValue(path, out found))
                return found;
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            if (!File.Exists(file))
                return null;
            return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path) as T;
        }
    }

    public static class WWW
    {
        public static string EscapeURL(string s)
        {
            return WebUtility.UrlEncode(s);
        }
    }

    public class HideInInspectorAttribute : Attribute
    {
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class AudioClip : Object
    {
    }

    public class RuntimeAnimatorController : Object
    {
    }

    // No sound device here: a shot prints the clip that would be heard; a disabled source plays nothing.
    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip)
        {
            if (enabled)
                Console.WriteLine("sound: " + clip.name);
        }
    }

    // No animation clips here: the animator only remembers the state or trigger that it last played.
    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        public string LastPlayed { get; private set; }

        public void Play(string stateName)
        {
            LastPlayed = stateName;
        }

        public void SetTrigger(string name)
        {
            LastPlayed = name;
        }
    }
}
