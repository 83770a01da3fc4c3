// Stand-in for the Unity engine's services as the client calls them: the frame loop, Time,
// Debug (to stdout), Application, PlayerPrefs (kept in a file), Screen, and loading of views.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    // The engine's player loop: one call runs one frame.
    public static class EngineLoop
    {
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Object> _toDestroy = new List<Object>();
        static readonly List<Action> _afterUpdate = new List<Action>();
        // Run once per frame after Update and before LateUpdate (tweens, awaited tasks).
        public static event Action OnFrame;

        internal static void DestroyLater(Object o) { if (o != null && !_toDestroy.Contains(o)) _toDestroy.Add(o); }
        public static void Post(Action action) { lock (_afterUpdate) _afterUpdate.Add(action); }

        public static void Frame(float deltaTime)
        {
            Time.unscaledDeltaTime = deltaTime;
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.unscaledTime += deltaTime;
            Time.frameCount++;
            foreach (var b in behaviours.ToList())
                if (!b.started && !b.destroyed && b.isActiveAndEnabled && b.awoken) { b.started = true; b.Call("Start"); }
            foreach (var b in behaviours.ToList())
                if (b.started && !b.destroyed && b.isActiveAndEnabled) b.Call("Update");
            Action[] posted;
            lock (_afterUpdate) { posted = _afterUpdate.ToArray(); _afterUpdate.Clear(); }
            foreach (var a in posted) a();
            OnFrame?.Invoke();
            foreach (var b in behaviours.ToList())
                if (b.started && !b.destroyed && b.isActiveAndEnabled) b.Call("LateUpdate");
            foreach (var o in _toDestroy.ToList()) Object.DestroyNow(o);
            _toDestroy.Clear();
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        public static void LogException(Exception e) => Console.WriteLine("Exception: " + e);
    }

    public static class Application
    {
        /// <summary>
        /// This stub returns a fixed version, whereas Unity returns the version set in the
        /// project's player settings.
        /// </summary>
        public static string version => "1.0.0";
        public static string identifier => "game.client";
        /// <summary>
        /// Always true in this stub, whereas Unity reports whether the player window has focus.
        /// </summary>
        public static bool isFocused => true;
        public static bool isPlaying => true;
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static string persistentDataPath
        {
            // This stub uses a folder beside the program, created on each read, whereas Unity
            // gives a per-user data folder that differs by platform.
            get { var p = Path.Combine(AppContext.BaseDirectory, "persistent"); Directory.CreateDirectory(p); return p; }
        }
        // No browser here: the address is printed.
        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
        public static event Action quitting;
        /// <summary>
        /// This stub only raises quitting, whereas Unity also shuts the player down (and ignores
        /// the call in the editor).
        /// </summary>
        public static void Quit() => quitting?.Invoke();
    }

    public enum RuntimePlatform { LinuxPlayer = 13, Android = 11, IPhonePlayer = 8 }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> _values;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
        static Dictionary<string, string> Values
        {
            get
            {
                if (_values != null) return _values;
                _values = new Dictionary<string, string>();
                if (File.Exists(FilePath))
                    foreach (var line in File.ReadAllLines(FilePath))
                    {
                        int i = line.IndexOf('=');
                        if (i > 0) _values[Uri.UnescapeDataString(line.Substring(0, i))] = Uri.UnescapeDataString(line.Substring(i + 1));
                    }
                return _values;
            }
        }
        public static void Save() => File.WriteAllLines(FilePath, Values.Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value)));
        /// <summary>
        /// Each write rewrites the whole file at once in this stub, whereas Unity keeps changes in
        /// memory until Save is called or the application quits.
        /// </summary>
        static void Set(string key, string value) { Values[key] = value; Save(); }
        public static void SetInt(string key, int value) => Set(key, value.ToString());
        public static void SetString(string key, string value) => Set(key, value);
        /// <summary>
        /// This stub returns any stored value that parses as an integer, whereas Unity keeps ints
        /// and strings apart and gives the default for a key set with another type.
        /// </summary>
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) && int.TryParse(v, out var i) ? i : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var v) ? v : defaultValue;
    }

    public static class Screen
    {
        /// <summary>
        /// This stub is fixed at 1920 by 1080 with a safe area over the whole screen, whereas Unity
        /// reports the current window size and a safe area that leaves out notches and other
        /// cut-outs.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
        public static Rect safeArea => new Rect(0, 0, width, height);
    }

    public class TextAsset : Object
    {
        public string text { get; }
        public byte[] bytes { get; }
        public TextAsset(byte[] bytes) { this.bytes = bytes; text = System.Text.Encoding.UTF8.GetString(bytes); }
    }

    public class Texture : Object { }
    public class Texture2D : Texture { }
    // Art is not shipped: a sprite is a blank placeholder with its name.
    public class Sprite : Object { }

    // Loads what the game ships in its Resources folder. A view (UI/Name.view) is a GameObject tree:
    // one node a line, "path: Component Component ..." with the path relative to the root; a node
    // written "-path" starts inactive; text after " = " is the node's initial text.
    public static class Resources
    {
        public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");
        static readonly Dictionary<string, Object> _cache = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path, Type type)
        {
            // In this stub any sprite or texture path gives a new placeholder on each call, even
            // when no asset exists there, whereas Unity returns null for a path it cannot find.
            if (typeof(Sprite).IsAssignableFrom(type) || typeof(Texture).IsAssignableFrom(type))
                return Activator.CreateInstance(type) is Object art ? Named(art, path) : null;
            string key = type.Name + ":" + path;
            if (_cache.TryGetValue(key, out var cached) && cached != null) return cached;
            Object result = null;
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                var file = Path.Combine(Root, path + ".view");
                if (File.Exists(file)) result = ParseView(Path.GetFileName(path), File.ReadAllLines(file));
                if (result != null && type != typeof(GameObject)) result = ((GameObject)result).GetComponent(type);
            }
            else if (type == typeof(TextAsset))
            {
                var dir = Path.GetDirectoryName(Path.Combine(Root, path));
                var file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
                if (file != null) result = Named(new TextAsset(File.ReadAllBytes(file)), path);
            }
            return _cache[key] = result;
        }

        static Object Named(Object o, string path) { o.name = Path.GetFileName(path); return o; }

        internal static GameObject ParseView(string name, IEnumerable<string> lines)
        {
            var root = new GameObject(name, true) { isPrefab = true };
            foreach (var raw in lines)
            {
                var line = raw.Trim();
                if (line.Length == 0 || line[0] == '#') continue;
                string text = null;
                int eq = line.IndexOf(" = ", StringComparison.Ordinal);
                if (eq >= 0) { text = line.Substring(eq + 3); line = line.Substring(0, eq); }
                int colon = line.IndexOf(": ", StringComparison.Ordinal);
                var path = (colon < 0 ? line : line.Substring(0, colon)).Trim();
                var types = colon < 0 ? new string[0] : line.Substring(colon + 2).Split(' ', StringSplitOptions.RemoveEmptyEntries);
                bool inactive = path.StartsWith("-");
                var node = root.transform;
                foreach (var seg in path.TrimStart('-').Split('/'))
                {
                    if (seg == ".") continue;
                    var next = node.Find(seg);
                    if (next == null) { next = new GameObject(seg, true).transform; next.SetParent(node, false); }
                    node = next;
                }
                if (inactive) node.gameObject.SetActive(false);
                foreach (var typeName in types)
                {
                    var type = FindType(typeName) ?? throw new InvalidDataException($"view {name}: unknown component {typeName}");
                    var c = node.gameObject.GetComponent(type) ?? node.gameObject.AddComponent(type);
                    if (text != null) c.GetType().GetProperty("text")?.SetValue(c, text);
                }
            }
            return root;
        }

        static Type FindType(string name) =>
            AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch { return Type.EmptyTypes; } })
                .Where(t => (t.Name == name || t.FullName == name) && typeof(Component).IsAssignableFrom(t))
                .OrderBy(t => t.Assembly == typeof(Resources).Assembly ? 0 : 1).FirstOrDefault();
    }
}
