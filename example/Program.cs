// The start, doing the editor's part: it registers the scenes, loads "Game" (or the scene named by the
// first argument) and plays the commands read from standard input, one a line (see README).
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Drives the game from text. Start registers the scenes, asks for one by name and runs a
/// zero-length frame. That frame's end builds the scene and wakes its roots, so the scripts' Start
/// methods first run in the next frame. Main hands each input line to Run until input ends or
/// Application.Quit is called. The wait, drag and key commands advance the loop in 0.02-second
/// frames, while click and pick act at once, and Find and Show see only objects that are active in
/// the hierarchy.
/// </summary>
public static class Play
{
    const float frameTime = 0.02f;

    public static void Main(string[] args)
    {
        Start(args.Length > 0 ? args[0] : "Game");
        string line;
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            Run(line);
        }
    }

    public static void Start(string scene)
    {
        Scenes.Register();
        SceneManager.LoadScene(scene);
        PlayerLoop.Frame(0f);
    }

    public static void Run(string line)
    {
        // Splitting on single spaces means no argument can hold a space, so an object such as Main
        // Camera has to be named by the #id that show prints; blank lines and lines starting with
        // # are skipped.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#"))
        {
            return;
        }
        switch (words[0])
        {
            case "wait":
                Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "drag":
                GameObject source = Find(words[1]);
                // A target of - means a drop onto nothing, but a named target that Find cannot
                // match skips the drag entirely after Find has printed why.
                GameObject target = words[2] == "-" ? null : Find(words[2]);
                if (source != null && (target != null || words[2] == "-"))
                {
                    Drag(source, target);
                }
                break;
            case "key":
                Key(Enum.Parse<KeyCode>(words[1]));
                break;
            case "click":
                Find(words[1])?.GetComponent<Button>().onClick.Invoke();
                break;
            case "pick":
                GameObject dropdown = Find(words[1]);
                if (dropdown != null)
                {
                    dropdown.GetComponent<TMP_Dropdown>().value = int.Parse(words[2]);
                }
                break;
            case "show":
                Show();
                break;
            default:
                Console.WriteLine("Unknown command: " + line);
                break;
        }
    }

    public static void Wait(float seconds)
    {
        // The time is rounded to whole frames with round-half-to-even: wait 1 gives 50 frames,
        // while wait 0.01 gives 0.5, which rounds to 0, so no frame runs.
        for (int i = (int)Math.Round(seconds / frameTime); i > 0; i--)
        {
            PlayerLoop.Frame(frameTime);
        }
    }

    public static void Drag(GameObject source, GameObject target)
    {
        StandaloneInputModule.Drag(source, target);
        PlayerLoop.Frame(frameTime);
    }

    public static void Key(KeyCode key)
    {
        Input.PressKey(key);
        // The key counts as down only during this one frame, because the frame's end clears the
        // pressed keys, so each key command reaches one round of Update.
        PlayerLoop.Frame(frameTime);
    }

    // An #id that show printed, a name or a path, among the active objects.
    public static GameObject Find(string key)
    {
        // Objects are tried in the order the engine lists them and the first match wins, so of two
        // objects with the same name only the first is found; nothing under an inactive parent can
        // match.
        GameObject found = UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject)
            .FirstOrDefault(g => "#" + g.GetInstanceID() == key || g.name == key || PathOf(g.transform) == key);
        if (found is null)
        {
            Console.WriteLine("Nothing matches " + key);
        }
        return found;
    }

    static string PathOf(Transform t)
    {
        return t.parent is null ? t.name : PathOf(t.parent) + "/" + t.name;
    }

    static void Show()
    {
        Console.WriteLine(SceneManager.GetActiveScene().name + ", timeScale " + Time.timeScale);
        // Roots come from the active transforms, so an inactive root and everything under it is
        // left out.
        foreach (Transform root in UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent is null))
        {
            Show(root, "");
        }
    }

    static void Show(Transform t, string indent)
    {
        string line = indent + "#" + t.gameObject.GetInstanceID() + " " + t.name + " (" + Number(t.localPosition.x) + ", " + Number(t.localPosition.y) + ")";
        if (t.localScale.x != 1f)
        {
            line += " x scale " + Number(t.localScale.x);
        }
        string text = t.GetComponent<Text>()?.text ?? t.GetComponent<TextMeshProUGUI>()?.text;
        if (text != null)
        {
            // Line breaks are written as \n so that every object stays on one output line.
            line += " \"" + text.Replace("\n", "\\n") + "\"";
        }
        AudioSource source = t.GetComponent<AudioSource>();
        if (source != null && source.isPlaying)
        {
            line += " playing " + source.clip.name;
        }
        Console.WriteLine(line);
        foreach (Transform child in t)
        {
            // The parent is already active here, so activeSelf alone decides whether the child is
            // active in the hierarchy.
            if (child.gameObject.activeSelf)
            {
                Show(child, indent + "  ");
            }
        }
    }

    static string Number(float value)
    {
        // Up to two decimals with trailing zeros dropped: 1.256 prints as 1.26, 3 as 3 and -0.5 as
        // -0.5.
        return value.ToString("0.##", CultureInfo.InvariantCulture);
    }
}
