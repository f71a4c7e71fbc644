// The start: plays the engine player's part for the game's scripts. It builds the scene's root
// object with GameBootstrap (and the scene components nothing in the code creates), runs the frame
// loop in real time, and reads typed lines as the player's finger and eyes.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using ELVABEX;
using ELVABEX.MVCS.Controller;
using ELVABEX.MVCS.View;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;

public static class GameHost
{
    public const float FrameSeconds = 1f / 30f;

    /// <summary>The scene: a root object with the bootstrap and the scene components.</summary>
    public static GameObject Boot()
    {
        var root = new GameObject("GameBootstrap");
        // The scene's UI is drawn on its root canvas.
        root.AddComponent<Canvas>();
        root.AddComponent<GameBootstrap>();
        root.AddComponent<ApplicationStateMonitor>();
        root.AddComponent<ELVABEX.MVCS.Controller.Logger>();
        new GameObject("EventSystem").AddComponent<UnityEngine.EventSystems.EventSystem>();
        // The debug overlay is a scene object of its own; its art is a blank placeholder.
        GameObject overlay = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefabs/DebugSystemInfo"));
        overlay.transform.SetParent(root.transform, false);
        overlay.GetComponent<DebugSystemInfo>();
        return root;
    }

    /// <summary>The active game views and, below each, its texts and controls: what a drawn canvas holds.</summary>
    public static string Show()
    {
        var output = new StringBuilder();
        foreach (GameObject root in Player.Roots) {
            Describe(root.transform, "/" + Name(root.transform), false, output);
        }
        return output.ToString();
    }

    private static void Describe(Transform node, string path, bool drawn, StringBuilder output)
    {
        GameObject gameObject = node.gameObject;
        // What the player can't see: inactive, faded out, or on a canvas that isn't drawn.
        // (GetComponents, not GetComponent: asking a placeholder for a missing component adds one.)
        Component[] components = gameObject.GetComponents<Component>();
        if (!gameObject.activeSelf
            || components.OfType<CanvasGroup>().Any(group => group.alpha < 0.01f)
            || components.OfType<Canvas>().Any(canvas => !canvas.enabled)) {
            return;
        }
        // Nor what lies outside every canvas (e.g. pooled objects parked at the scene root).
        drawn = drawn || components.OfType<Canvas>().Any();
        foreach (Component component in drawn ? components : Array.Empty<Component>()) {
            if (component is AbstractView) {
                output.AppendLine("view " + component.GetType().Name + " " + path);
            } else if (component is Text text && text.enabled && !string.IsNullOrEmpty(text.text)) {
                output.AppendLine("  text " + path + ": " + text.text);
            } else if (component is InputField input) {
                output.AppendLine("  input " + path + ": " + input.text);
            } else if (component is Toggle toggle) {
                output.AppendLine("  toggle " + path + ": " + (toggle.isOn ? "on" : "off"));
            } else if (component is Button button) {
                output.AppendLine("  button " + path + (button.interactable ? "" : " (disabled)"));
            }
        }
        for (int i = 0; i < node.childCount; i++) {
            Transform child = node.GetChild(i);
            Describe(child, path + "/" + Name(child), drawn, output);
        }
    }

    /// <summary>An object's name in a path; a name its earlier siblings already have gets "#n".</summary>
    private static string Name(Transform node)
    {
        IEnumerable<Transform> siblings = node.parent != null
            ? Enumerable.Range(0, node.parent.childCount).Select(node.parent.GetChild)
            : Player.Roots.Select(root => root.transform);
        int earlier = siblings.TakeWhile(sibling => sibling != node).Count(sibling => sibling.name == node.name);
        return earlier == 0 ? node.name : node.name + "#" + earlier;
    }

    /// <summary>The active object at a path as show prints it (names may hold a slash).</summary>
    public static GameObject Find(string path)
    {
        return Find(Player.Roots.Select(root => root.transform), path.TrimStart('/'));
    }

    private static GameObject Find(IEnumerable<Transform> nodes, string rest)
    {
        foreach (Transform node in nodes.Where(node => node.gameObject.activeSelf).ToList()) {
            string name = Name(node);
            if (rest == name) {
                return node.gameObject;
            }
            if (rest.StartsWith(name + "/")) {
                GameObject found = Find(Enumerable.Range(0, node.childCount).Select(node.GetChild), rest.Substring(name.Length + 1));
                if (found != null) {
                    return found;
                }
            }
        }
        return null;
    }

    /// <summary>Runs one typed line; answers what the player sees, or null to quit.</summary>
    public static string Execute(string line, Action<float> wait)
    {
        string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) {
            return "";
        }
        switch (words[0]) {
            case "show":
                return Show();
            case "click" when words.Length > 1:
                GameObject clicked = Find(words[1]);
                if (clicked == null) {
                    return "no active object " + words[1];
                }
                Finger.Click(clicked);
                return "clicked " + words[1];
            case "type" when words.Length > 1:
                GameObject typed = Find(words[1]);
                if (typed == null) {
                    return "no active object " + words[1];
                }
                Finger.Type(typed, words.Length > 2 ? words[2] : "");
                return "typed into " + words[1];
            case "scroll" when words.Length > 2:
                GameObject scrolled = Find(words[1]);
                if (scrolled == null) {
                    return "no active object " + words[1];
                }
                Finger.Scroll(scrolled, float.Parse(words[2], System.Globalization.CultureInfo.InvariantCulture));
                return "scrolled " + words[1];
            case "swipe" when words.Length > 2:
                GameObject swiped = Find(words[1]);
                if (swiped == null) {
                    return "no active object " + words[1];
                }
                Finger.Swipe(swiped, words[2] == "left" ? -1 : 1);
                return "swiped " + words[1] + " " + words[2];
            case "key" when words.Length > 1:
                Finger.Press((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
                return "pressed " + words[1];
            case "pause" when words.Length > 1:
                Player.Pause(words[1] == "on");
                return "paused " + words[1];
            case "notify" when words.Length > 1:
                VoxelBusters.NativePlugins.NotificationService.ReceiveRemoteNotification(line.Trim().Substring(words[0].Length).Trim());
                return "notified";
            case "wait" when words.Length > 1:
                wait(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture));
                return "";
            case "quit":
                return null;
            default:
                return "commands: show | click <path> | type <path> <text> | scroll <path> <0..1> | swipe <path> left|right | key <KeyCode> | pause on|off | notify <json> | wait <seconds> | quit";
        }
    }

    public static void Main()
    {
        var lines = new BlockingCollection<string>();
        var reader = new Thread(() => {
            string line;
            while ((line = Console.ReadLine()) != null) {
                lines.Add(line);
            }
            lines.Add("quit");
        }) { IsBackground = true };
        reader.Start();

        Boot();
        var clock = Stopwatch.StartNew();
        double last = 0;
        void StepRealTime()
        {
            Thread.Sleep(TimeSpan.FromSeconds(FrameSeconds));
            double now = clock.Elapsed.TotalSeconds;
            Player.Step((float)(now - last));
            last = now;
        }
        void Wait(float seconds)
        {
            double until = clock.Elapsed.TotalSeconds + seconds;
            while (clock.Elapsed.TotalSeconds < until && !Player.QuitRequested) {
                StepRealTime();
            }
        }

        while (!Player.QuitRequested) {
            StepRealTime();
            while (lines.TryTake(out string line)) {
                string answer = Execute(line, Wait);
                if (answer == null) {
                    return;
                }
                Console.Write(answer.Length == 0 || answer.EndsWith("\n") ? answer : answer + "\n");
                Console.Out.Flush();
            }
        }
    }
}
