/*
 * The start: does the Unity player's part. It loads the main menu, or the build index given, then
 * runs typed commands through frames at 50 a second, as keyboard and mouse would, and prints what
 * a player would see and hear after each.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    // Filled by the scene being built: what its buttons and sliders call, and the screens to report.
    public static readonly Dictionary<string, Action> clicks = new Dictionary<string, Action>();
    public static readonly Dictionary<string, Action> slides = new Dictionary<string, Action>();
    static readonly List<GameObject> screens = new List<GameObject>();

    public static void Main(string[] args)
    {
        Scenes.Register();
        Load(args.Length > 0 ? int.Parse(args[0]) : 0);
        Console.WriteLine(Status());
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine(Run(line));
        }
    }

    public static void Reset()
    {
        clicks.Clear();
        slides.Clear();
        screens.Clear();
    }

    public static GameObject Screen(GameObject g)
    {
        screens.Add(g);
        return g;
    }

    public static void Load(int buildIndex)
    {
        SceneManager.LoadScene(buildIndex, LoadSceneMode.Single);
        Frames(1);
    }

    // Runs one typed command and answers with the status line, or one line on what it could not do.
    public static string Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) { return Status(); }
        string name = string.Join(" ", words.Skip(1));
        try
        {
            switch (words[0])
            {
                case "hold":
                    Frames(Seconds(words[2]), words[1]);
                    break;
                case "press":
                    Frames(1, words[1]);
                    Frames(1);
                    break;
                case "mouse":
                    Frames(1, "", Number(words[1]), Number(words[2]));
                    Frames(1);
                    break;
                case "wait":
                    Frames(Seconds(words[1]));
                    break;
                case "hover":
                    return Pointer<IPointerEnterHandler>(name, h => h.OnPointerEnter(new PointerEventData()));
                case "leave":
                    return Pointer<IPointerExitHandler>(name, h => h.OnPointerExit(new PointerEventData()));
                case "click":
                    return Pointer<IPointerDownHandler>(name, h => h.OnPointerDown(new PointerEventData()), clicks.GetValueOrDefault(name));
                case "slide":
                    name = string.Join(" ", words.Skip(1).SkipLast(1));
                    Slider slider = Find(name)?.GetComponent<Slider>();
                    if (slider == null) { return "no slider named " + name; }
                    slider.value = Number(words[^1]);
                    slides.GetValueOrDefault(name)?.Invoke();
                    Frames(1);
                    break;
                case "show":
                    return Show(name);
                default:
                    return "unknown command: " + words[0];
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
        {
            return "cannot read: " + line;
        }
        return Status();
    }

    static int Seconds(string s) => (int)Math.Round(Number(s) * 50);
    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    // Frames with these keys held (W+D) and this mouse movement in each.
    static void Frames(int count, string keys = "", float mouseX = 0, float mouseY = 0)
    {
        Input.keys.Clear();
        Input.keys.UnionWith(keys.Split('+', StringSplitOptions.RemoveEmptyEntries).Select(k => Enum.Parse<KeyCode>(k, true)));
        Input.mouseX = mouseX;
        Input.mouseY = mouseY;
        for (int i = 0; i < count && !Engine.quit; i++) { Engine.Frame(); }
        Input.keys.Clear();
        Input.mouseX = Input.mouseY = 0;
    }

    static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
    static IEnumerable<T> Live<T>() => Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>());

    static string Pointer<T>(string name, Action<T> handle, Action buttonAction = null)
    {
        GameObject target = Find(name);
        if (target == null) { return "no active object named " + name; }
        foreach (T handler in target.components.OfType<T>().ToList()) { handle(handler); }
        buttonAction?.Invoke();
        Frames(1);
        return Status();
    }

    public static string Status()
    {
        List<string> parts = new List<string> { "scene " + SceneManager.GetActiveScene().buildIndex };
        PlayerController player = PlayerController.thePlayer;
        if (player != null)
        {
            Vector3 f = player.transform.forward, look = Camera.main.transform.forward;
            double yaw = (Math.Atan2(f.x, f.z) * 180 / Math.PI + 360) % 360, pitch = Math.Asin(Math.Clamp(look.y, -1, 1)) * 180 / Math.PI;
            Lamp lamp = player.GetComponentInChildren<Lamp>();
            parts.Add($"at {player.transform.position} facing {yaw:F0} pitch {pitch:F0}");
            parts.Add($"lamp {lamp.current} fuel {lamp.fill:F1} light {lamp.lampLight.intensity:F2}" + (player.dead ? " dead" : ""));
        }
        parts.AddRange(Live<TextMeshProUGUI>().Where(t => t.text != "").Select(t => $"{t.name}: \"{t.text}\""));
        parts.Add("open: " + string.Join(", ", screens.Where(s => s.activeInHierarchy).Select(s => s.name)));
        parts.Add($"cursor {Cursor.lockState}" + (Cursor.visible ? " shown" : " hidden") + (Time.timeScale == 0 ? " | time stopped" : ""));
        parts.Add("sounds: " + string.Join(", ", Live<AudioSource>().SelectMany(a => a.Sounding()).Select(c => c.name)));
        return string.Join(" | ", parts);
    }

    // The named object's position, whether it is active, and the public fields and properties of its components.
    static string Show(string name)
    {
        GameObject g = Find(name) ?? Engine.objects.FirstOrDefault(o => o.name == name);
        if (g == null) { return "no object named " + name; }
        List<string> lines = new List<string> { $"{g.name} at {g.transform.position} " + (g.activeInHierarchy ? "active" : "inactive") };
        foreach (Component c in g.components)
        {
            Type t = c.GetType();
            IEnumerable<string> values = t.GetFields(BindingFlags.Public | BindingFlags.Instance)
                .Select(f => f.Name + "=" + Describe(f.GetValue(c)))
                .Concat(t.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                    .Where(p => p.GetIndexParameters().Length == 0)
                    .Select(p => p.Name + "=" + Describe(p.GetValue(c))));
            lines.Add("  " + t.Name + ": " + string.Join(", ", values));
        }
        return string.Join(Environment.NewLine, lines);
    }

    static string Describe(object value) => value switch
    {
        UnityEngine.Object o => o ? o.name : "null",
        string s => s,
        Delegate d => d.Method.Name,
        IEnumerable e => "[" + string.Join(", ", e.Cast<object>().Select(Describe)) + "]",
        null => "null",
        _ => value.ToString(),
    };
}
