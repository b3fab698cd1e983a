/*
 * Reads text commands and turns each into engine work. Main may set the platform from a --platform
 * argument, builds the scene once, then hands each input line to Run until input ends or the
 * application has quit. Run splits a line into a verb and its rest and parses the rest as numbers.
 * It then either advances frames through Engine.Frame, calls UI handlers directly on an object
 * found by Scene.Find, simulates a pointer or key through Input, or prints the active object tree
 * through Show. Click and drag advance no frame, while wait, tap, swipe and key do.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Starts the scene and runs frames from commands, one a line, until the input ends or the game
/// quits: wait N, click PATH, tap X Y, swipe X1 Y1 X2 Y2, drag PATH DY, key Escape, focus on|off, show.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        // Only the exact pair "--platform NAME" is honoured, and Enum.Parse throws on a name that
        // is not a RuntimePlatform, before the scene is built.
        if (args.Length == 2 && args[0] == "--platform")
        {
            Application.platform = Enum.Parse<RuntimePlatform>(args[1]);
        }
        Scene.Build();
        string line;
        // hasQuit is tested before reading, so a quit during one command stops the loop without
        // consuming another input line.
        while (!Application.hasQuit && (line = Console.ReadLine()) != null)
        {
            Run(line);
        }
    }

    public static void Run(string command)
    {
        // A split count of 2 keeps the rest whole, so paths with spaces survive: "drag
        // Canvas/Leaderboard/Scroll View -300" gives verb "drag" and rest
        // "Canvas/Leaderboard/Scroll View -300".
        string[] words = command.Trim().Split(' ', 2);
        string rest = words.Length > 1 ? words[1].Trim() : "";
        // Every word of the rest becomes a number, and non-numeric words become 0: "swipe 10 20
        // 300 20" gives [10, 20, 300, 20], and an empty rest gives [0]. Tap reads two numbers and
        // swipe four, so fewer words throw an index exception.
        float[] numbers = rest.Split(' ').Select(word => float.TryParse(word, out float number) ? number : 0).ToArray();
        switch (words[0])
        {
            case "wait":
                // The loop stops early if a frame quits the game, and a bare "wait" parses to 0
                // and runs no frame.
                for (int i = 0; i < numbers[0] && !Application.hasQuit; i++)
                {
                    Engine.Frame();
                }
                break;
            case "click":
                Click(Scene.Find(rest), rest);
                break;
            case "tap":
                Touch(numbers[0], numbers[1], numbers[0], numbers[1]);
                break;
            case "swipe":
                Touch(numbers[0], numbers[1], numbers[2], numbers[3]);
                break;
            case "drag":
                // The last word is the delta and the text before the last space is the path. A
                // rest with no space makes LastIndexOf return -1 and Substring throw.
                GameObject target = Scene.Find(rest.Substring(0, rest.LastIndexOf(' ')));
                // Only the vertical delta is set. The one event object goes through begin, drag
                // and end in that order, and a missing target or handler is skipped.
                PointerEventData drag = new PointerEventData { delta = new Vector2(0, numbers.Last()) };
                target?.GetComponent<IBeginDragHandler>()?.OnBeginDrag(drag);
                target?.GetComponent<IDragHandler>()?.OnDrag(drag);
                target?.GetComponent<IEndDragHandler>()?.OnEndDrag(drag);
                break;
            case "key":
                // The key is held for the single frame run next.
                Input.Hold(Enum.Parse<KeyCode>(rest));
                Engine.Frame();
                break;
            case "focus":
                Engine.Focus(rest == "on");
                break;
            case "show":
                // Inactive and destroyed roots are skipped, and each active root starts its paths
                // with its own name.
                Scene.Roots.Where(root => root != null && root.activeSelf).ToList().ForEach(root => Show(root.transform, root.name));
                break;
            default:
                Console.WriteLine("unknown command: " + command);
                break;
        }
    }

    /// <summary>
    /// The target is tried as a Button, then a Toggle, then an EventTrigger, and only the first
    /// match acts. A null target, from a missing or inactive path, reaches the message.
    /// </summary>
    static void Click(GameObject target, string path)
    {
        Toggle toggle = target?.GetComponent<Toggle>();
        if (target?.GetComponent<Button>() != null)
        {
            target.GetComponent<Button>().onClick.Invoke();
        }
        else if (toggle != null)
        {
            // A toggle in a group is only ever switched on, like a radio button, while a loose
            // toggle flips from off to on or from on to off.
            toggle.isOn = toggle.group != null || !toggle.isOn;
        }
        else if (target?.GetComponent<EventTrigger>() != null)
        {
            // Only PointerClick entries run, each with a new empty event, so a trigger with no
            // such entries does nothing and prints nothing.
            target.GetComponent<EventTrigger>().triggers.FindAll(e => e.eventID == EventTriggerType.PointerClick).ForEach(e => e.callback.Invoke(new PointerEventData()));
        }
        else
        {
            Console.WriteLine("nothing to click at " + path);
        }
    }

    /// <summary>Presses for one frame, then releases for one.</summary>
    static void Touch(float x1, float y1, float x2, float y2)
    {
        // The press and the release fall in separate frames. A tap releases where it pressed, and
        // a swipe releases at the second point.
        Input.Press(new Vector3(x1, y1, 0));
        Engine.Frame();
        Input.Release(new Vector3(x2, y2, 0));
        Engine.Frame();
    }

    /// <summary>
    /// Prints a line for each property this object shows, then recurses into active children and
    /// extends the path with "/" and the child name, as in Canvas/UI/Game/Text_Score.
    /// </summary>
    static void Show(Transform transform, string path)
    {
        GameObject shown = transform.gameObject;
        // Empty text prints nothing.
        if (shown.GetComponent<Text>() != null && shown.GetComponent<Text>().text != "")
        {
            Console.WriteLine(path + ": \"" + shown.GetComponent<Text>().text + "\"");
        }
        if (shown.GetComponent<Image>()?.sprite != null)
        {
            // When the sprite has no name, "picture" is printed instead.
            Console.WriteLine(path + ": [" + (shown.GetComponent<Image>().sprite.name ?? "picture") + "]");
        }
        if (shown.GetComponent<Toggle>() != null)
        {
            Console.WriteLine(path + ": " + (shown.GetComponent<Toggle>().isOn ? "on" : "off"));
        }
        // Without an Animation the empty sequence is used, so nothing prints, and only enabled
        // states count as playing.
        foreach (AnimationState state in shown.GetComponent<Animation>()?.Cast<AnimationState>().Where(s => s.enabled) ?? Enumerable.Empty<AnimationState>())
        {
            Console.WriteLine(path + ": playing " + state.name);
        }
        if (shown.GetComponent<MeshRenderer>() != null)
        {
            Console.WriteLine(path + ": at " + transform.position);
        }
        for (int i = 0; i < transform.childCount; i++)
        {
            // activeSelf is checked, so an inactive child hides its whole subtree.
            if (transform.GetChild(i).gameObject.activeSelf)
            {
                Show(transform.GetChild(i), path + "/" + transform.GetChild(i).name);
            }
        }
    }
}
