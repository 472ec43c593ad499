// The start: the player loop paced to the wall clock and the typed commands it runs.
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>Runs frames paced to the wall clock while a reader thread hands each standard-input line to the loop
/// (EngineLoop.Post). Lines run one at a time: the next is read once the frame that ran the last one has ended.</summary>
public static class Loop
{
    static volatile bool quit;
    static float waitSeconds;
    static ManualResetEventSlim finished;

    public static void Run()
    {
        new Thread(Read) { IsBackground = true }.Start();
        EngineLoop.RunPaced(() =>
        {
            // Between frames: run a `wait` ahead, then let the reader go on.
            var done = Interlocked.Exchange(ref finished, null);
            if (done != null)
            {
                if (waitSeconds > 0) EngineLoop.RunFor(waitSeconds);
                waitSeconds = 0;
                done.Set();
            }
            return !quit && !EngineLoop.QuitRequested;
        });
    }

    static void Read()
    {
        string line;
        while ((line = Console.ReadLine()) != null && (line = line.Trim()) != "quit")
        {
            if (line.Length == 0 || line.StartsWith('#')) continue;
            var done = new ManualResetEventSlim();
            EngineLoop.Post(() =>
            {
                try { waitSeconds = Commands.Execute(line, Console.Out); }
                finally { finished = done; }
            });
            done.Wait();
        }
        quit = true;
    }
}

/// <summary>The typed commands over the engine stand-in. PATH is `/`-separated from a root object's name.</summary>
public static class Commands
{
    /// <summary>Runs one command line, writing its output; returns the seconds of a `wait` (run by the caller).</summary>
    public static float Execute(string line, TextWriter o)
    {
        var (verb, rest) = Split(line);
        var (path, arg) = Split(rest);
        try
        {
            switch (verb)
            {
                case "click": Click(Find(path), o); break;
                case "call": if (path.Contains('/')) { var (m, a) = Split(arg); Call(m, a, o, Find(path)); } else Call(path, arg, o); break;
                case "type": var f = Get<InputField>(Find(path)); f.Type(arg, true); o.WriteLine($"{path} = {Q(f.text)}"); break;
                case "set": Set(Find(path), arg, o); break;
                case "key": EngineLoop.PressKey((KeyCode)Convert(rest, typeof(KeyCode))); o.WriteLine($"key {rest}"); break;
                case "wait": return (float)Convert(rest, typeof(float));
                case "dump": Dump(rest, o); break;
                default: o.WriteLine("commands: click PATH | call [PATH] Type.Method [ARG] | type PATH TEXT | set PATH VALUE | key KEYCODE | wait SECONDS | dump [PATH] | quit"); break;
            }
        }
        catch (UsageError e) { o.WriteLine("error: " + e.Message); }
        catch (Exception e)
        {
            // An exception from the game's own code: logged and recorded as the engine does for its messages.
            if (e is TargetInvocationException { InnerException: not null } t) e = t.InnerException;
            o.WriteLine($"error: {e.GetType().Name}: {e.Message}");
            Debug.LogException(e);
            lock (EngineLoop.Exceptions) EngineLoop.Exceptions.Add(e);
        }
        return 0;
    }

    class UsageError : Exception { public UsageError(string m) : base(m) { } }

    static (string, string) Split(string s)
    {
        s = s.Trim();
        int i = s.IndexOf(' ');
        return i < 0 ? (s, "") : (s[..i], s[(i + 1)..].Trim());
    }

    /// <summary>A left click played through the EventSystems handlers (PointerInput): a Button's onClick, a Toggle's
    /// flip, or the object's pointer down/up/click handlers, as Unity's input module would deliver them.</summary>
    static void Click(GameObject go, TextWriter o)
    {
        if (Get<Selectable>(go, false) is { interactable: false }) throw new UsageError($"{go.name} is not interactable");
        if (!PointerInput.Click(go)) throw new UsageError(PointerInput.LastRefusal);
        o.WriteLine($"clicked {go.name}");
    }

    /// <summary>Runs a game method: a static one, or on the instance on the object at `at` (a PATH, which holds a
    /// `/`), else on the first live instance.</summary>
    static void Call(string target, string arg, TextWriter o, GameObject at = null)
    {
        int dot = target.LastIndexOf('.');
        if (dot < 0) throw new UsageError("call Type.Method [ARG]");
        string typeName = target[..dot], methodName = target[(dot + 1)..];
        var type = typeof(ConfigManger).Assembly.GetTypes().FirstOrDefault(t => t.FullName == typeName)
                   ?? typeof(ConfigManger).Assembly.GetTypes().FirstOrDefault(t => t.Name == typeName)
                   ?? throw new UsageError($"no game type {typeName}");
        int given = arg.Length > 0 ? 1 : 0;
        var methods = type.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.FlattenHierarchy)
            .Where(m => m.Name == methodName && !m.IsGenericMethodDefinition)
            .Where(m => m.GetParameters().Length >= given && m.GetParameters().Count(p => !p.IsOptional) <= given)
            .OrderBy(m => m.GetParameters().Length).ToList();
        var method = methods.FirstOrDefault() ?? throw new UsageError($"no method {type.Name}.{methodName} taking {given} argument(s)");
        object self = null;
        if (!method.IsStatic)
        {
            var all = (at != null ? at.GetComponents<Component>() : All().SelectMany(go => go.GetComponents<Component>()))
                .Where(type.IsInstanceOfType).ToList();
            self = all.FirstOrDefault(c => c.gameObject.activeInHierarchy) ?? all.FirstOrDefault()
                   ?? throw new UsageError(at != null ? $"{at.name}: no {type.Name}" : $"no live {type.Name}");
        }
        var args = method.GetParameters().Select((p, i) => i < given ? Convert(arg, p.ParameterType) : p.DefaultValue).ToArray();
        var result = method.Invoke(self, args);
        o.WriteLine(method.ReturnType == typeof(void) ? $"called {type.Name}.{methodName}" : $"{type.Name}.{methodName} -> {result}");
    }

    /// <summary>A typed argument as the parameter type (string, number, bool as true/false/1/0/on/off, enum name).</summary>
    static object Convert(string s, Type t)
    {
        try
        {
            if (t == typeof(string)) return s;
            if (t.IsEnum) return Enum.Parse(t, s, true);
            if (t == typeof(bool)) return s is "1" or "on" || bool.Parse(s is "0" or "off" ? "false" : s);
            return System.Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
        }
        catch (Exception e) when (e is FormatException or ArgumentException or InvalidCastException or OverflowException)
        {
            throw new UsageError($"{Q(s)} is not a {t.Name}");
        }
    }

    static void Set(GameObject go, string value, TextWriter o)
    {
        if (Get<Slider>(go, false) is { } s) { s.value = (float)Convert(value, typeof(float)); o.WriteLine($"{go.name} = {s.value}"); }
        else if (Get<Dropdown>(go, false) is { } d) { d.value = (int)Convert(value, typeof(int)); o.WriteLine($"{go.name} = {d.value}"); }
        else if (Get<Toggle>(go, false) is { } t) { t.isOn = (bool)Convert(value, typeof(bool)); o.WriteLine($"{go.name} = {t.isOn}"); }
        else throw new UsageError($"{go.name}: no Slider, Dropdown or Toggle");
    }

    // ---- dump ----

    static void Dump(string path, TextWriter o)
    {
        if (path.Length > 0) { var go = Find(path); Write(go, 0, !go.activeInHierarchy, o); return; }
        foreach (var root in EngineLoop.Roots()) Write(root, 0, false, o);
    }

    /// <summary>One line per object: indented name, (inactive), what it shows. The children of an inactive object
    /// are left out, unless the dump starts at a hidden object (then its whole subtree is shown).</summary>
    static void Write(GameObject go, int depth, bool all, TextWriter o)
    {
        var same = Siblings(go.transform.parent).Where(g => g.name == go.name).ToList();
        var sb = new StringBuilder(new string(' ', depth * 2)).Append(go.name);
        if (same.Count > 1) sb.Append('[').Append(same.IndexOf(go)).Append(']');
        if (!go.activeSelf) sb.Append(" (inactive)");
        foreach (var c in go.GetComponents<Component>())
        {
            if (Show(c) is { } s) sb.Append("  ").Append(s);
            if (c is Behaviour { enabled: false }) sb.Append(" (disabled)");
        }
        o.WriteLine(sb.ToString());
        if (!go.activeSelf && !all) return;
        for (int i = 0; i < go.transform.childCount; i++) Write(go.transform.GetChild(i).gameObject, depth + 1, all, o);
    }

    static string Show(Component c) => c switch
    {
        Text t => $"Text {Q(t.text)}",
        TMP_Text t => $"TMP {Q(t.text)}",
        InputField f => $"InputField {Q(f.text)}",
        Image i => $"Image sprite={Name(i.sprite)}",
        SpriteRenderer r => $"SpriteRenderer sprite={Name(r.sprite)}",
        Slider s => $"Slider {s.value.ToString(CultureInfo.InvariantCulture)}",
        Dropdown d => $"Dropdown {d.value}" + (d.options != null && d.value >= 0 && d.value < d.options.Count ? $" {Q(d.options[d.value].text)}" : ""),
        Toggle t => $"Toggle {(t.isOn ? "on" : "off")}",
        Button b => b.interactable ? "Button" : "Button (not interactable)",
        AudioSource a => $"AudioSource clip={Name(a.clip)} volume={N(a.volume)}" + (a.isPlaying ? " playing" : ""),
        UnityEngine.Video.VideoPlayer v => $"VideoPlayer url={Q(v.url)}" + (v.isPlaying ? " playing" : ""),
        RawImage r => $"RawImage alpha={N(r.color.a)}",
        MonoBehaviour m when m.GetType().Assembly == typeof(ConfigManger).Assembly => $"[{m.GetType().Name}]",
        _ => null,
    };

    static string N(float f) => f.ToString("0.##", CultureInfo.InvariantCulture);

    static string Name(Object o) => o == null ? "none" : o.name;

    static string Q(string s) => "\"" + (s ?? "").Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\r", "").Replace("\"", "\\\"") + "\"";

    // ---- lookups that never create anything (Transform.Find and GetComponent of the stand-in do) ----

    static IEnumerable<GameObject> All()
    {
        var stack = new Stack<GameObject>(EngineLoop.Roots().AsEnumerable().Reverse());
        while (stack.Count > 0)
        {
            var go = stack.Pop();
            yield return go;
            for (int i = go.transform.childCount - 1; i >= 0; i--) stack.Push(go.transform.GetChild(i).gameObject);
        }
    }

    static IEnumerable<GameObject> Siblings(Transform parent) => parent == null
        ? EngineLoop.Roots()
        : Enumerable.Range(0, parent.childCount).Select(i => parent.GetChild(i).gameObject);

    /// <summary>The object at a `/`-separated path from a root's name; among same-named objects an active one wins,
    /// or `name[N]` takes the Nth of them from 0 (as dump numbers them).</summary>
    static GameObject Find(string path)
    {
        if (path.Length == 0) throw new UsageError("missing PATH");
        GameObject go = null;
        foreach (var part in path.Split('/', StringSplitOptions.RemoveEmptyEntries))
        {
            var m = Regex.Match(part, @"^(.*)\[(\d+)\]$");
            var named = Siblings(go?.transform).Where(g => g.name == (m.Success ? m.Groups[1].Value : part)).ToList();
            go = (m.Success ? named.ElementAtOrDefault(int.Parse(m.Groups[2].Value))
                     : named.FirstOrDefault(g => g.activeSelf) ?? named.FirstOrDefault())
                 ?? throw new UsageError($"no object {part} in {path} (try dump)");
        }
        return go;
    }

    static T Get<T>(GameObject go, bool required = true) where T : Component =>
        go.GetComponents<Component>().OfType<T>().FirstOrDefault()
        ?? (required ? throw new UsageError($"{go.name}: no {typeof(T).Name}") : null);
}
