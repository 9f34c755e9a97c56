/*
 * Gives the job tests their launch, command and lookup helpers, all of which read the live scene
 * through the GameManager and ControlEngine singletons. Launch has to come first, since it clears
 * the statics and starts the program on the test's save folder.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// Launches the example's scene and plays it through the example's commands, as a player types them.
public abstract class Play : Fresh
{
    /// <summary>
    /// Collects console output across every launch in a test, which is where the host's traces show
    /// up.
    /// </summary>
    protected readonly StringWriter Output = new StringWriter();

    protected static ControlEngine Engine { get { return ControlEngine.Instance; } }

    protected static GameManager Manager { get { return GameManager.Instance; } }

    protected void Launch()
    {
        Clear();
        Console.SetOut(Output);
        Program.Start(Save);
    }

    protected static void Do(params string[] lines)
    {
        foreach (string line in lines)
            Program.Run(line);
    }

    protected static string Window(string name)
    {
        return Scene.Windows.First(w => w.name == name).LastPlayed;
    }

    protected static string TextAt(string path)
    {
        return GameObject.Find(path).GetComponent<Text>().text;
    }

    protected void SaveSettings(string money, string sound, string rate, string like, string firstPlay, string playTime)
    {
        File.WriteAllLines(Path.Combine(Save, "sgs.bin"), new[] { money, sound, rate, like, firstPlay, playTime });
    }

    protected static Transform Arc(int index)
    {
        return Engine.CurrentCircle.circleTransform.GetChild(0).GetChild(index);
    }

    // Runs frames until the line, once the next frame has turned it, stands inside (or outside) that arc
    // (2: the green arc, 3: the bonus arc) by a margin, then taps.
    protected static void TapWhen(bool inside, int arc = 2, float margin = 2)
    {
        for (int i = 0; i < 3000; i++)
        {
            // Predicts the next frame's angle, since the line turns towards lower z by speed times
            // frame step.
            float next = Engine.CurrentCircle.characterTransform.localEulerAngles.z - Engine.CurrentScheme.Speed * Host.FrameStep;
            if (Engine.WaitingForInput && Engine.CanGameover && (inside ? Inside(next, Arc(arc), margin) : !Inside(next, Arc(arc), -margin)))
            {
                Do("tap");
                return;
            }
            Host.Step();
        }
        throw new InvalidOperationException("the line never got there");
    }

    /// <summary>
    /// An arc runs from its own z over fillAmount of a full turn, narrowed by the margin at each
    /// end. For example, z 350, fill 0.1 and margin 2 span 352 to 384, so a normalised angle of 10
    /// passes through its 370.
    /// </summary>
    static bool Inside(float angle, Transform arc, float margin)
    {
        float start = arc.localEulerAngles.z + margin;
        float end = arc.localEulerAngles.z + 360 * arc.GetChild(0).GetComponent<Image>().fillAmount - margin;
        angle = (angle + 360) % 360;
        return angle >= start && angle <= end || angle + 360 >= start && angle + 360 <= end;
    }
}
