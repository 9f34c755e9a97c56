/*
 * Picks a save folder, builds and wakes the scene through Scene and Host, then turns each console
 * line into simulated input, a stretch of game time, a reflected method call or a text dump of the
 * scene. A command that returns without throwing is followed by one more frame unless the game
 * asked to quit. A thrown error is printed and reading goes on.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

// Does the Unity player's part for the game: builds its scene, wakes it, and reads one command a line, each
// followed by one frame. See the README for the commands.
public static class Program
{
    public static int Main(string[] args)
    {
        string save = args.Length == 2 && args[0] == "--save" ? args[1]
            : Environment.GetEnvironmentVariable("CATCH_THE_MOMENT_SAVE")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".catch-the-moment");
        Start(save);
        Console.WriteLine("Catch the Moment: type a command (show, tap, wait S, GameManager.StartGame, ...)");
        string line;
        // Quit is checked before each read, so a command that calls Application.Quit ends the loop
        // at once; end of input ends it too.
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
            Run(line);
        return 0;
    }

    // A launch: the scene is built and woken, with its saves in that folder.
    public static void Start(string saveFolder)
    {
        Directory.CreateDirectory(saveFolder);
        Host.PersistentDataPath = saveFolder;
        // Build only creates objects and fills fields, Wake then runs every Awake and then every
        // Start, and one Step runs the first Update.
        Scene.Build();
        Host.Wake();
        Host.Step();
    }

    public static void Run(string line)
    {
        // At most two words: the command, then the rest of the line kept whole, so a path with
        // spaces such as Canvas/Menu/Level swipe reaches show intact. Blank lines do nothing.
        string[] words = line.Split(new char[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return;
        // The screen centre; with the 480 by 800 default this is (240, 400, 0).
        Vector3 middle = new Vector3(Host.ScreenWidth / 2f, Host.ScreenHeight / 2f, 0);
        try
        {
            if (words[0] == "tap")
            {
                Host.MousePosition = middle;
                // The press counts as down only during this one frame, because Step clears the
                // down set at its end; after release, the closing Step sees the button up.
                Host.Press(KeyCode.Mouse0);
                Host.Step();
                Host.Release(KeyCode.Mouse0);
            }
            else if (words[0] == "drag")
            {
                float dx = float.Parse(words[1], CultureInfo.InvariantCulture);
                Host.MousePosition = middle;
                Host.Press(KeyCode.Mouse0);
                // The press frame sees the centre, then the pointer moves in five equal parts: for
                // drag 100 the offsets are 20, 40, 60, 80 and 100.
                for (int i = 1; i <= 5; i++)
                {
                    Host.Step();
                    Host.MousePosition = middle + new Vector3(dx * i / 5, 0, 0);
                }
                Host.Step();
                Host.Release(KeyCode.Mouse0);
            }
            else if (words[0] == "back")
            {
                Host.Press(KeyCode.Escape);
                Host.Step();
                Host.Release(KeyCode.Escape);
            }
            else if (words[0] == "wait")
                Host.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
            else if (words[0] == "show" && words.Length == 1)
                Show();
            else if (words[0] == "show")
                Show(words[1]);
            else
                Click(words[0], words.Length > 1 ? int.Parse(words[1]) : (int?)null);
            // This frame is skipped when a command throws, so a failed command advances no time.
            if (!Host.QuitRequested)
                Host.Step();
        }
        catch (Exception e)
        {
            // Reflected calls wrap the game's exception, so the inner message is shown. A bad
            // number or a missing argument, as in wait with no seconds, also ends up here.
            Console.WriteLine("error: " + (e is TargetInvocationException ? e.InnerException : e).Message);
        }
    }

    // "<Component>.<Method> [int]": what a button's OnClick does.
    static void Click(string target, int? argument)
    {
        string[] parts = target.Split('.');
        // The class is looked up by its bare name in the game's assembly; a target without exactly
        // one dot counts as unknown.
        Type type = parts.Length == 2 ? typeof(GameManager).Assembly.GetType(parts[0]) : null;
        // Searches every root, inactive objects included, and takes the first match in depth-first
        // order.
        MonoBehaviour component = type == null ? null : Host.Walk().Where(t => t.parent == null)
            .SelectMany(t => t.GetComponentsInChildren<MonoBehaviour>(true)).FirstOrDefault(type.IsInstanceOfType);
        // Only public instance methods count. An overloaded name, or an argument count that does
        // not fit, makes the call throw, and Run prints the error.
        MethodInfo method = component == null ? null : type.GetMethod(parts[1], BindingFlags.Public | BindingFlags.Instance);
        if (method == null)
        {
            Console.WriteLine("unknown command: " + target);
            return;
        }
        method.Invoke(component, argument.HasValue ? new object[] { argument.Value } : new object[0]);
    }

    // The screen as text: the window, every active Text on screen (not in a closed window), and what each window's animator last played.
    static void Show()
    {
        Console.WriteLine("window: " + GameManager.Instance.CurrentWindow + (GameManager.Instance.CurrentSubwindow == Subwindows.None ? "" : " / " + GameManager.Instance.CurrentSubwindow));
        foreach (Transform t in Host.Walk().Where(t => t.gameObject.activeInHierarchy && t.GetComponent<Text>() != null && OnScreen(t)))
            Console.WriteLine("  " + PathOf(t) + ": " + t.GetComponent<Text>().text);
        Console.WriteLine("windows: " + string.Join(", ", Scene.Windows.Select(w => w.name + " " + w.LastPlayed)));
    }

    // Every active object under that path, with its position, angle, fill and colour.
    static void Show(string path)
    {
        GameObject found = GameObject.Find(path);
        if (found == null)
        {
            Console.WriteLine("no active object at " + path);
            return;
        }
        foreach (Transform t in found.GetComponentsInChildren<Transform>())
        {
            Image image = t.GetComponent<Image>();
            Graphic graphic = t.GetComponent<Graphic>();
            // Two spaces per level below the requested path, counted from slashes: for
            // Canvas/Menu, Canvas/Menu/Logo has one more slash and gets two spaces.
            Console.WriteLine(new string(' ', 2 * (PathOf(t).Count(c => c == '/') - path.Count(c => c == '/'))) + t.name
                + " position " + t.position + " angle " + t.localEulerAngles.z.ToString("0.0", CultureInfo.InvariantCulture)
                + (image == null ? "" : " fill " + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture))
                + (graphic == null ? "" : " colour " + graphic.color));
        }
    }

    static bool OnScreen(Transform t)
    {
        // Walks up to the root and fails as soon as this object or any parent has an Animator
        // whose last state is Close. So right after Build, texts under Pause Window are hidden and
        // texts under Menu are shown.
        return t == null || (t.GetComponent<Animator>() == null || t.GetComponent<Animator>().LastPlayed != "Close") && OnScreen(t.parent);
    }

    static string PathOf(Transform t)
    {
        return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
    }
}
