// The host: plays Unity's part for the game. It builds the scene, runs frames and reads commands
// from standard input:
//   tap PATH         taps the button or toggle at PATH, when it is active and interactable
//   type PATH TEXT   types TEXT into the text field at PATH
//   wait SECONDS     runs the frames of that much time
//   show             prints the active objects with their texts, toggles and buttons
//   screen W H       sets the screen size
//   menu PATH ITEM   runs a [ContextMenu] item on the object at PATH, as the editor does
//   swap X1 Y1 X2 Y2 swaps the balls of two neighbouring cells (the match engine stand-in)
//   pick X Y         taps the ball of a cell, which uses an activated booster
//   scroll PATH VALUE sets the vertical position (0 bottom, 1 top) of the ScrollRect at PATH, as a drag does
//   network off|on   the device loses or finds its connection to the game's server
//   quit
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Scene.Build();
        EngineLoop.Frame();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(' ', 2);
            string rest = words.Length > 1 ? words[1] : "";
            try
            {
                if (!Run(words[0], rest))
                {
                    return;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("Error: " + e);
            }
            EngineLoop.Frame();
        }
        EngineLoop.Quit();
    }

    /// <summary>
    /// Runs one command; false after quit.
    /// </summary>
    public static bool Run(string command, string args)
    {
        switch (command)
        {
            case "tap":
                Tap(Find(args));
                break;
            case "type":
                string[] parts = args.Split(' ', 2);
                Find(parts[0]).GetComponent<Text>().text = parts.Length > 1 ? parts[1] : "";
                break;
            case "wait":
                EngineLoop.Run(float.Parse(args, CultureInfo.InvariantCulture));
                break;
            case "show":
                foreach (GameObject root in EngineLoop.roots)
                {
                    Show(root.transform, 0);
                }
                ShowField();
                break;
            case "screen":
                string[] size = args.Split(' ');
                Screen.SetResolution(int.Parse(size[0]), int.Parse(size[1]), false);
                break;
            case "menu":
                string[] menu = args.Split(' ', 2);
                Menu(menu[0], menu[1]);
                break;
            case "swap":
                int[] cells = args.Split(' ').Select(int.Parse).ToArray();
                if (!MatchEngine.Swap(cells[0], cells[1], cells[2], cells[3]))
                {
                    Console.WriteLine("Can't swap");
                }
                break;
            case "pick":
                int[] cell = args.Split(' ').Select(int.Parse).ToArray();
                if (!MatchEngine.Pick(cell[0], cell[1]))
                {
                    Console.WriteLine("Can't pick");
                }
                break;
            case "scroll":
                string[] scroll = args.Split(' ');
                ScrollRect scrollRect = Find(scroll[0]).GetComponent<ScrollRect>();
                scrollRect.normalizedPosition = new Vector2(scrollRect.normalizedPosition.x, float.Parse(scroll[1], CultureInfo.InvariantCulture));
                break;
            case "network":
                Http.offline = args == "off";
                break;
            case "quit":
                EngineLoop.Quit();
                return false;
            case "":
                break;
            default:
                Console.WriteLine("Unknown command: " + command);
                break;
        }
        return true;
    }

    /// <summary>
    /// The object at PATH: the root's name, then its children's names, separated by '/'. A step
    /// "name#N" takes the Nth of that name (from 1, in the order show prints them), else the first.
    /// </summary>
    public static GameObject Find(string path)
    {
        string[] steps = path.Split('/');
        foreach (Transform root in Named(EngineLoop.roots.Select(r => r.transform), steps[0], int.MaxValue))
        {
            Transform found = root;
            foreach (string step in steps.Skip(1))
            {
                found = found == null ? null : Named(found.Cast<Transform>(), step, 1).FirstOrDefault();
            }
            if (found != null)
            {
                return found.gameObject;
            }
        }
        throw new ArgumentException("No object at " + path);
    }

    // Those of the step's name among the given: the Nth for "name#N", else the first count.
    static IEnumerable<Transform> Named(IEnumerable<Transform> among, string step, int count)
    {
        string[] parts = step.Split('#');
        IEnumerable<Transform> named = among.Where(t => t.name == parts[0]);
        return parts.Length > 1 ? named.Skip(int.Parse(parts[1]) - 1).Take(1) : named.Take(count);
    }

    public static void Tap(GameObject target)
    {
        Button button = target.GetComponent<Button>();
        Toggle toggle = target.GetComponent<Toggle>();
        Selectable selectable = button != null ? button : toggle;
        if (selectable == null || !target.activeInHierarchy || !selectable.interactable)
        {
            Console.WriteLine("Can't tap " + target.name);
            return;
        }
        if (button != null)
        {
            button.onClick.Invoke();
        }
        else
        {
            toggle.isOn = !toggle.isOn;
        }
    }

    static void Show(Transform target, int depth)
    {
        if (!target.gameObject.activeSelf)
        {
            return;
        }
        string line = new string(' ', depth * 2) + target.name;
        Text text = target.GetComponent<Text>();
        if (text != null)
        {
            line += " \"" + text.text + "\"";
        }
        Toggle toggle = target.GetComponent<Toggle>();
        if (toggle != null)
        {
            line += toggle.isOn ? " [x]" : " [ ]";
        }
        Selectable selectable = target.GetComponent<Selectable>();
        if (selectable != null && !selectable.interactable)
        {
            line += " (not interactable)";
        }
        else if (target.GetComponent<Button>() != null)
        {
            line += " (button)";
        }
        Console.WriteLine(line);
        foreach (Transform child in target)
        {
            Show(child, depth + 1);
        }
    }

    /// <summary>
    /// The field while it is shown: a row for each y, the balls' colours by x, a hole as '.' and a
    /// cell with glass marked '*'.
    /// </summary>
    static void ShowField()
    {
        if (Globals.field == null || !Globals.field.gameObject.activeSelf)
        {
            return;
        }
        for (int y = 0; y < Cell.cells.GetLength(1); y++)
        {
            string row = "";
            for (int x = 0; x < Cell.cells.GetLength(0); x++)
            {
                Cell cell = Cell.GetCell(x, y);
                row += ((cell.ball == null ? "." : cell.ball.color.ToString()) + (cell.hasGlass ? "*" : "")).PadRight(3);
            }
            Console.WriteLine("field " + y + ": " + row.TrimEnd());
        }
    }

    /// <summary>
    /// Runs the [ContextMenu] item on the component that declares it, on the object at PATH. The
    /// first time a path names no object, one carrying that component is added to the scene.
    /// </summary>
    public static void Menu(string path, string item)
    {
        MethodInfo method = typeof(Main).Assembly.GetTypes()
            .SelectMany(type => type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            .First(m => m.GetCustomAttribute<ContextMenuAttribute>() != null && m.GetCustomAttribute<ContextMenuAttribute>().menuItem == item);
        GameObject target = EngineLoop.roots.FirstOrDefault(root => root.name == path);
        if (target == null)
        {
            target = new GameObject(path);
            target.SetActive(false);
            Component added = target.AddComponent(method.DeclaringType);
            if (added is LocalAddDot)
            {
                ((LocalAddDot)added).pathName = "dots.txt";
            }
            if (added is CreateLevelandSetPosition)
            {
                ((CreateLevelandSetPosition)added).LevelChip = Scene.LevelChipPrefab();
            }
            target.SetActive(true);
        }
        method.Invoke(target.GetComponent(method.DeclaringType), null);
    }
}
