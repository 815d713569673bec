/*
 * The host: stands where the Unity player would. It registers the two scenes, loads scene 0 and
 * reads typed commands, one a line, until quit or the end of input:
 *   wait S        runs S seconds of frames (a frame is 1/60 s of game time)
 *   click PATH    taps the button at PATH
 *   press PATH    presses (pointer down) the event trigger at PATH
 *   scroll Y      sets the map list's scroll position (its content's anchoredPosition.y)
 *   show [PATH]   prints each active object under PATH with its text, sprite, slider or button state
 *   pause, resume, focus, quit
 * PATH is an object's full path from its scene root, as show prints it.
 * Options: --screen WxH (default 720x1280); PERSISTENT_DATA_PATH sets where PlayerPrefs are kept.
 */
using System;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    public static void Main(string[] args)
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        int screen = Array.IndexOf(args, "--screen");
        if (screen >= 0 && screen + 1 < args.Length)
        {
            string[] size = args[screen + 1].Split('x');
            Screen.SetResolution(int.Parse(size[0]), int.Parse(size[1]), true);
        }
        Application.logMessageReceived += (message, stack, type) =>
        {
            Console.WriteLine("  [" + type + "] " + message);
        };

        Scenes.Register();
        EngineHost.LoadScene(0);
        Console.WriteLine("scene 0 loaded; commands: wait S, click PATH, press PATH, scroll Y, show [PATH], pause, resume, focus, quit");

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0)
            {
                continue;
            }
            Console.WriteLine("> " + line);
            if (!Run(line))
            {
                return;
            }
        }
    }

    // Runs one command; false once the program should end.
    static bool Run(string line)
    {
        string[] parts = line.Split(new[] { ' ' }, 2);
        string argument = parts.Length > 1 ? parts[1].Trim() : string.Empty;
        switch (parts[0])
        {
            case "wait":
                EngineHost.RunSeconds(float.Parse(argument, CultureInfo.InvariantCulture));
                break;
            case "click":
                Button button = Component<Button>(argument);
                if (button != null)
                {
                    Console.WriteLine(EngineHost.Click(button) ? "clicked" : "the button is not active or not interactable");
                }
                break;
            case "press":
                EventTrigger trigger = Component<EventTrigger>(argument);
                if (trigger != null)
                {
                    Console.WriteLine(EngineHost.PointerDown(trigger) ? "pressed" : "the object is not active");
                }
                break;
            case "scroll":
                GameObject content = EngineHost.Find(Scenes.MapContentPath);
                if (content == null)
                {
                    Console.WriteLine("no map list in this scene");
                    break;
                }
                RectTransform rect = (RectTransform)content.transform;
                rect.anchoredPosition = new Vector2(rect.anchoredPosition.x, float.Parse(argument, CultureInfo.InvariantCulture));
                break;
            case "show":
                Show(argument);
                break;
            case "pause":
                EngineHost.SendPause(true);
                break;
            case "resume":
                EngineHost.SendPause(false);
                break;
            case "focus":
                EngineHost.SendFocus(true);
                break;
            case "quit":
                EngineHost.SendQuit();
                return false;
            default:
                Console.WriteLine("unknown command: " + parts[0]);
                break;
        }
        return true;
    }

    static T Component<T>(string path) where T : class
    {
        GameObject go = EngineHost.Find(path);
        T component = go == null ? null : go.GetComponent<T>();
        if (component == null)
        {
            Console.WriteLine(go == null ? "no object at " + path : "no " + typeof(T).Name + " at " + path);
        }
        return component;
    }

    static void Show(string path)
    {
        if (path.Length == 0)
        {
            foreach (GameObject root in EngineHost.Roots)
            {
                if (root.hideFlags == HideFlags.None)
                {
                    Show(root.transform, root.name);
                }
            }
            return;
        }
        GameObject go = EngineHost.Find(path);
        if (go == null)
        {
            Console.WriteLine("no object at " + path);
            return;
        }
        Show(go.transform, path);
    }

    static void Show(Transform t, string path)
    {
        if (!t.gameObject.activeInHierarchy)
        {
            return;
        }
        string state = Describe(t.gameObject);
        if (state.Length > 0)
        {
            Console.WriteLine(path + ":" + state);
        }
        foreach (Transform child in t)
        {
            Show(child, path + "/" + child.name);
        }
    }

    static string Describe(GameObject go)
    {
        StringBuilder state = new StringBuilder();
        Text text = go.GetComponent<Text>();
        if (text != null)
        {
            state.Append(" text \"" + text.text + "\"");
        }
        Image image = go.GetComponent<Image>();
        if (image != null)
        {
            state.Append(" sprite " + (image.sprite == null ? "none" : image.sprite.name));
            if (image.fillAmount < 1f)
            {
                state.Append(" fill " + image.fillAmount.ToString("0.00"));
            }
            if (image.material != null)
            {
                state.Append(" material " + image.material.name);
            }
        }
        SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
        if (sprite != null && sprite.sprite != null)
        {
            state.Append(" sprite " + sprite.sprite.name);
        }
        Slider slider = go.GetComponent<Slider>();
        if (slider != null)
        {
            state.Append(" value " + slider.value.ToString("0.00"));
        }
        Button button = go.GetComponent<Button>();
        if (button != null)
        {
            state.Append(button.interactable ? " interactable" : " not interactable");
        }
        return state.ToString();
    }
}
