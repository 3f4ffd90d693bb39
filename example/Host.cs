// The host's part of the start: registers the scene builders, loads the splash and carries out the
// player's commands (wait, call, click, set, key, load, press, texts, scene, quit) between frames.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Host
{
    public static bool Quitting;

    public static void Start()
    {
        Quitting = false;
        Engine.Reset();
        Scenes.Register();
        SceneManager.LoadScene(Scenes.SPLASH);
        Engine.RunSeconds(2f);
    }

    public static string Run(string line)
    {
        // Splitting drops empty entries, so repeated spaces never yield blank words; a blank line
        // or one whose first word starts with "#" is a comment and gives no output.
        string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#")) return "";
        // The rest keeps everything after the command word, spaces included: "click Canvas/Play
        // Button" finds "Canvas/Play Button".
        string rest = line.Trim().Substring(words[0].Length).Trim();
        try
        {
            switch (words[0])
            {
                // Returns at once, so it skips the extra frame that other commands run at the end.
                case "wait": Engine.RunSeconds(float.Parse(words[1], CultureInfo.InvariantCulture)); return "";
                case "call": Call(words[1], words.Skip(2).ToArray()); break;
                case "click": Engine.Click(Find(rest)); break;
                // The object path is the single second word; the value is all later words joined
                // by single spaces.
                case "set": Set(Find(words[1]), string.Join(" ", words.Skip(2))); break;
                case "key": Engine.KeyDown((KeyCode)Enum.Parse(typeof(KeyCode), words[1])); break;
                case "load": SceneManager.LoadScene(rest); break;
                case "press": (Object.FindObjectOfType<Facebook.Unity.Example.MenuBase>() ?? throw new ArgumentException("no live menu")).Press(rest); break;
                case "texts": return Texts();
                case "scene": return Scene();
                case "quit": Engine.Quit(); Quitting = true; return "";
                default: return "unknown command: " + words[0];
            }
        }
        catch (Exception e) { return "error: " + (e.InnerException ?? e).Message; }
        // Only commands that broke out of the switch get this one frame to react.
        Engine.Frame();
        return "";
    }

    static GameObject Find(string path)
    {
        // GameObject.Find only sees active objects, so a hidden panel's children cannot be clicked
        // or set.
        GameObject go = GameObject.Find(path);
        if (go == null) throw new ArgumentException("no active object " + path);
        return go;
    }

    static void Call(string target, string[] args)
    {
        // For "A.B.M" the type is "A.B" and the method "M". With no dot, Substring(0, -1) throws
        // and the command reports an error.
        int dot = target.LastIndexOf('.');
        Type type = typeof(Game).Assembly.GetType(target.Substring(0, dot)) ?? throw new ArgumentException("no type " + target.Substring(0, dot));
        // Passing true also finds components on inactive objects.
        Object live = Object.FindObjectOfType(type, true) ?? throw new ArgumentException("no live " + type.Name);
        // The first method with that name whose required parameters fit the argument count wins.
        // Overloads are taken in reflection order.
        MethodInfo method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            .Where(m => m.Name == target.Substring(dot + 1) && m.GetParameters().Count(p => !p.IsOptional) <= args.Length && m.GetParameters().Length >= args.Length)
            .FirstOrDefault() ?? throw new ArgumentException("no method " + target);
        ParameterInfo[] ps = method.GetParameters();
        // Arguments left off are filled with the parameters' default values.
        object[] values = ps.Select((p, i) => i < args.Length ? Convert(args[i], p.ParameterType) : p.DefaultValue).ToArray();
        object result = method.Invoke(live, values);
        // A method returning an IEnumerator is started as a coroutine on the same object, as Unity
        // would.
        if (result is System.Collections.IEnumerator routine) ((MonoBehaviour)live).StartCoroutine(routine);
    }

    static object Convert(string value, Type type)
    {
        // Enums parse by member name; other types use the invariant culture, so "1.5" becomes a
        // float anywhere.
        if (type.IsEnum) return Enum.Parse(type, value);
        return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
    }

    static void Set(GameObject go, string value)
    {
        // GetComponents: a lookup that does not add a blank component to a toggle or slider.
        InputField field = go.GetComponents<InputField>().FirstOrDefault();
        // onEndEdit is invoked by hand so the handlers wired in the scene builders run as if the
        // player had typed.
        if (field != null) { field.text = value; field.onEndEdit.Invoke(value); return; }
        Toggle toggle = go.GetComponents<Toggle>().FirstOrDefault();
        if (toggle != null) { toggle.isOn = bool.Parse(value); return; }
        // Neither field nor toggle: a missing slider yields null here, and the error is reported
        // by Run.
        go.GetComponent<Slider>().value = float.Parse(value, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Example: Setting0 under Settings under Canvas gives "Canvas/Settings/Setting0".
    /// </summary>
    static string Path(Transform t) => t.parent == null ? t.name : Path(t.parent) + "/" + t.name;

    static string Texts()
    {
        StringBuilder sb = new StringBuilder();
        foreach (Text text in Object.FindObjectsOfType<Text>())
            if (!string.IsNullOrEmpty(text.text)) sb.AppendLine(Path(text.transform) + ": " + text.text.Replace("\n", " / "));
        return sb.ToString().TrimEnd();
    }

    static string Scene()
    {
        StringBuilder sb = new StringBuilder("scene " + SceneManager.GetActiveScene().name);
        // Only root objects are listed, one per indented line.
        foreach (GameObject go in Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).Where(g => g.transform.parent == null))
            sb.Append("\n  " + go.name);
        return sb.ToString();
    }
}
