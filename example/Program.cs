// The host: plays Unity's part for the game. It builds the scene, runs frames and reads commands
// from standard input:
//   tap PATH         taps the button or toggle at PATH, when it is active and interactable
//   type PATH TEXT   types TEXT into the text field at PATH
//   wait SECONDS     runs the frames of that much time
//   show             prints the active objects with their texts, toggles and buttons
//   screen W H       sets the screen size
//   menu PATH ITEM   runs a [ContextMenu] item on the object at PATH, as the editor does
//   network off|on   the device loses or finds its connection to the game's server
//   quit
using System;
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
                break;
            case "screen":
                string[] size = args.Split(' ');
                Screen.SetResolution(int.Parse(size[0]), int.Parse(size[1]), false);
                break;
            case "menu":
                string[] menu = args.Split(' ', 2);
                Menu(menu[0], menu[1]);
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
    /// The object at PATH: the root's name, then its children's names, separated by '/'.
    /// </summary>
    public static GameObject Find(string path)
    {
        string[] names = path.Split('/', 2);
        foreach (GameObject root in EngineLoop.roots.Where(r => r.name == names[0]))
        {
            Transform found = names.Length == 1 ? root.transform : root.transform.FindChild(names[1]);
            if (found != null)
            {
                return found.gameObject;
            }
        }
        throw new ArgumentException("No object at " + path);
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
