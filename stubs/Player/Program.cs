// Stand-in for the Unity player: loads the game, creates the first scene's object with the
// bootstrap component (GameManager), runs frames of 1/30 s, and reads typed lines standing in
// for touches: tap <path>, type <path> <text>, drag <path>, release [<path>], wait <N>, show, quit.
// Each command is followed by one frame; "wait N" runs N frames in all. EOF quits.
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

static class Program
{
    const float Step = 1f / 30;
    static readonly Stopwatch _clock = Stopwatch.StartNew();

    static int Main(string[] args)
    {
        // As in Unity, awaited tasks resume on the main thread, in the frame loop.
        SynchronizationContext.SetSynchronizationContext(new MainThread());
        new GameObject("GameManager").AddComponent<GameManager>();
        Frame();
        for (string line; (line = Console.ReadLine()) != null; Frame())
        {
            var p = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            string arg = p.Length > 1 ? p[1].Trim() : "";
            switch (p.FirstOrDefault())
            {
                case null: break;
                case "tap": Tap(arg); break;
                case "type": TypeInto(arg); break;
                case "drag": Drag(arg); break;
                case "release": Release(arg); break;
                case "wait": for (int n = int.TryParse(arg, out n) ? n : 1; n > 1; n--) Frame(); break;
                case "show": Show(); break;
                case "quit": Application.Quit(); return 0;
                default: Console.WriteLine("? commands: tap <path>, type <path> <text>, drag <path>, release [<path>], wait <N>, show, quit"); break;
            }
        }
        Application.Quit();
        return 0;
    }

    // One frame of fixed game time, lasting at least as long in real time so replies can arrive.
    static void Frame()
    {
        try { EngineLoop.Frame(Step); } catch (Exception e) { Debug.LogException(e); }
        int left = (int)(Time.unscaledTime * 1000 - _clock.ElapsedMilliseconds);
        if (left > 0) Thread.Sleep(left);
    }

    // The first segment names a root; an active match wins over an inactive one.
    static GameObject Lookup(string path)
    {
        var s = path.Split('/', 2);
        GameObject hit = null;
        foreach (var r in GameObject.roots.ToArray())
        {
            if (r.isPrefab || r.name != s[0]) continue;
            var t = s.Length == 1 ? r.transform : r.transform.Find(s[1]);
            if (t == null) continue;
            if (t.gameObject.activeInHierarchy) return t.gameObject;
            hit ??= t.gameObject;
        }
        return hit;
    }

    static GameObject Find(string path)
    {
        var go = Lookup(path);
        if (go == null || !go.activeInHierarchy) Console.WriteLine($"{path}: {(go == null ? "not found" : "inactive")}");
        return go != null && go.activeInHierarchy ? go : null;
    }

    static void Tap(string path)
    {
        var go = Find(path);
        if (go == null) return;
        var b = go.GetComponent<Button>();
        var t = go.GetComponent<Toggle>();
        Selectable s = b != null ? b : t;
        if (s == null) Console.WriteLine($"{path}: nothing to tap");
        else if (!s.isActiveAndEnabled || !s.interactable) Console.WriteLine($"{path}: not interactable");
        else if (b != null) { Console.WriteLine($"tap {path}"); Run(() => b.OnPointerClick(null)); }
        else { Run(() => t.OnPointerClick(null)); Console.WriteLine($"tap {path}: {(t.isOn ? "on" : "off")}"); }
    }

    // A finger pressed on the node starts dragging it; "release" lifts it.
    static void Drag(string path)
    {
        var go = Find(path);
        var handlers = go?.GetComponents<UnityEngine.EventSystems.IBeginDragHandler>() ?? new UnityEngine.EventSystems.IBeginDragHandler[0];
        if (go != null && handlers.Length == 0) Console.WriteLine($"{path}: nothing to drag");
        foreach (var h in handlers) { Console.WriteLine($"drag {path}"); Run(() => h.OnBeginDrag(new UnityEngine.EventSystems.PointerEventData())); }
    }

    // The finger is lifted over the node, or else over the middle of the screen (the battle map,
    // away from the HUD).
    static void Release(string path)
    {
        var go = path.Length > 0 ? Find(path) : null;
        if (path.Length > 0 && go == null) return;
        Input.mousePosition = go != null ? go.transform.position : new Vector3(Screen.width / 2f, Screen.height / 2f);
        Console.WriteLine("release " + path);
        Input.LiftFinger();
    }

    // Names may hold spaces: the path is the longest leading part of the line that names a node.
    static void TypeInto(string line)
    {
        int cut = line.Length;
        while (cut > 0 && Lookup(line.Substring(0, cut)) == null) cut = line.LastIndexOf(' ', cut - 1);
        if (cut <= 0) cut = line.IndexOf(' ') is var sp && sp > 0 ? sp : line.Length;
        string path = line.Substring(0, cut), text = line.Substring(cut).TrimStart();
        var go = Find(path);
        if (go == null) return;
        var f = go.GetComponent<TMP_InputField>();
        var g = go.GetComponent<InputField>();
        Selectable s = f != null ? f : g;
        if (s == null) Console.WriteLine($"{path}: no input field");
        else if (!s.isActiveAndEnabled || !s.interactable) Console.WriteLine($"{path}: not interactable");
        else
        {
            Console.WriteLine($"type {path}: {text}");
            // Typing, then leaving the field.
            if (f != null) Run(() => { f.text = text; f.onEndEdit.Invoke(text); });
            else Run(() => { g.text = text; g.onEndEdit.Invoke(text); });
        }
    }

    // The open windows: active roots with components, each active node with its visible texts.
    static void Show()
    {
        foreach (var r in GameObject.roots.ToArray())
        {
            if (r.isPrefab || !r.activeInHierarchy || r.components.Count < 2) continue;
            Console.WriteLine("window " + r.name);
            foreach (var g in r.Subtree().Where(g => g.activeInHierarchy))
            {
                var texts = g.GetComponents<Graphic>().Where(c => c.enabled && c.color.a > 0)
                    .Select(c => c is Text x ? x.text : c is TMP_Text y ? y.text : null).Where(x => !string.IsNullOrEmpty(x));
                var path = g.name;
                for (var t = g.transform.parent; t != null; t = t.parent) path = t.name + "/" + path;
                Console.WriteLine("  " + path + string.Concat(texts.Select(x => $" \"{x}\"")));
            }
        }
    }

    static void Run(Action a) { try { a(); } catch (Exception e) { Debug.LogException(e); } }

    sealed class MainThread : SynchronizationContext
    {
        public override void Post(SendOrPostCallback d, object state) => EngineLoop.Post(() => Run(() => d(state)));
    }
}
