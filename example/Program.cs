/*
 * Reads commands from standard input, one per line, and turns each into Engine calls: running
 * frames or seconds, input on objects found by path, opening a panel through UIMgr, or printing
 * the object tree. The line is split into a command word and the rest. Most commands are followed
 * by one frame so the scene reacts before the next line is read. PlayerPrefs are saved after every
 * command. Input ends at "quit" or at end of stream.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;

/// <summary>
/// The start: loads the first scene and reads typed commands, one a line, doing Unity's part only.
/// </summary>
public static class Program
{
    const string Help = "commands: frames N | seconds S | click PATH | press PATH | drag PATH DX DY | release PATH | " +
                        "key K | contact PATH PATH | activate PATH | open NAME | show [PATH] | quit";

    public static void Main()
    {
        Registry.Install();
        Engine.Start(Registry.FirstScene, typeof(StartUp).Assembly);
        Console.WriteLine("started; " + Help);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Splits into at most two parts, so "drag Canvas/Btn 5 -3" gives "drag" and
            // "Canvas/Btn 5 -3". Commands that take one path therefore accept spaces in it, while
            // drag and contact split the rest again.
            string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            string arg = words.Length > 1 ? words[1].Trim() : "";
            // "quit" is checked before the echo, so it is never echoed and skips the final save.
            if (words[0] == "quit") break;
            Console.WriteLine("> " + line.Trim());
            Run(words[0], arg);
            PlayerPrefs.Save();
        }
    }

    static void Run(string command, string arg)
    {
        switch (command)
        {
            case "frames":
                // Invariant culture makes "0.5" parse the same whatever the machine's locale.
                Engine.RunFrames(int.Parse(arg, CultureInfo.InvariantCulture));
                break;
            case "seconds":
                Engine.RunSeconds(float.Parse(arg, CultureInfo.InvariantCulture));
                break;
            case "click":
                WithObject(arg, Engine.Click);
                // The one frame lets the input's handlers run before the next command is read.
                Engine.RunFrames(1);
                break;
            case "press":
                WithObject(arg, Engine.Press);
                Engine.RunFrames(1);
                break;
            case "drag":
                string[] drag = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                // Expects "PATH DX DY" with no spaces in PATH, as in "drag Joystick 20 -10".
                WithObject(drag[0], go => Engine.Drag(go, float.Parse(drag[1], CultureInfo.InvariantCulture), float.Parse(drag[2], CultureInfo.InvariantCulture)));
                Engine.RunFrames(1);
                break;
            case "release":
                WithObject(arg, go => Engine.Release(go, false));
                Engine.RunFrames(1);
                break;
            case "contact":
                string[] pair = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                // The inner lookup runs only if the first path is found, so a missing first path
                // is the only one reported.
                WithObject(pair[0], a => WithObject(pair[1], b => Engine.Contact(a, b)));
                Engine.RunFrames(1);
                break;
            case "activate":
                WithObject(arg, go => go.SetActive(true));
                Engine.RunFrames(1);
                break;
            case "open":
                Engine.Guard(() => FrameWork.Singleton<FrameWork.UIMgr>.Instance.OpenUI(arg));
                Engine.RunFrames(1);
                break;
            case "key":
                // Matching ignores case, so "space" or "Space" both give KeyCode.Space. No frame
                // is run when the name is unknown.
                if (Enum.TryParse(arg, true, out KeyCode key))
                {
                    Engine.PressKey(key);
                    Engine.RunFrames(1);
                }
                else
                {
                    Console.WriteLine("no key " + arg);
                }
                break;
            case "show":
                Show(arg);
                break;
            default:
                Console.WriteLine(Help);
                break;
        }
    }

    static void WithObject(string path, Action<GameObject> action)
    {
        GameObject go = Engine.FindPath(path);
        // A missing path only prints a message; the action is skipped and the command goes on,
        // including its frame.
        if (go == null) Console.WriteLine("no object " + path);
        else action(go);
    }

    /// <summary>Prints the loaded scene, then the active objects under the path with their components.</summary>
    static void Show(string path)
    {
        Console.WriteLine("scene " + Engine.ActiveScene);
        if (path.Length > 0) WithObject(path, go => Print(go, 0));
        else foreach (GameObject root in Engine.Roots.ToArray()) Print(root, 0);
    }

    static void Print(GameObject go, int depth)
    {
        // Skipping an inactive object also hides its whole subtree, since the recursion below
        // never runs.
        if (!go.activeSelf) return;
        // Transform is left out because every object has one. A Text shows its string so UI labels
        // can be read.
        string components = string.Join(", ", go.GetComponents<Component>().Where(c => !(c is Transform))
            .Select(c => c is Text t ? "Text \"" + t.text + "\"" : c.GetType().Name));
        // Each level of depth indents by two spaces, so a grandchild starts four spaces in.
        Console.WriteLine(new string(' ', depth * 2) + go.name + (components.Length > 0 ? " [" + components + "]" : ""));
        foreach (Transform child in go.transform) Print(child.gameObject, depth + 1);
    }
}
