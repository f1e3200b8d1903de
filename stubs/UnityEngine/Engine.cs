// Stands in for Unity's engine services: Time (fixed step), Random (seedable), Screen (settable),
// Camera (orthographic projection), Debug (stderr), PlayerPrefs (a JSON file, see UNITY_PREFS_FILE),
// Application, Input (fed by UnityStandIn.Player) and Physics2D (a collider is its object's unit
// square, the size of a 100-pixel sprite, moved, turned and scaled with the object).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityStandIn;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime => World.dt;
    }

    public static class Random
    {
        /// <summary>
        /// Seeded with 1, so every run draws the same numbers; Unity seeds its generator
        /// differently on each start.
        /// </summary>
        internal static System.Random rng = new System.Random(1);

        // max is exclusive
        public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);

        // max is inclusive
        public static float Range(float min, float max) => min + (float)(rng.Next() / (double)(int.MaxValue - 1)) * (max - min);
    }

    public static class Screen
    {
        public static int width => World.screenWidth;
        public static int height => World.screenHeight;
    }

    public class Camera : Behaviour
    {
        static Camera current;

        [SerializeField] float m_Size = 5f;

        public static Camera main => World.SceneSingle(ref current, "Main Camera", g => g.transform.position = new Vector3(0f, 0f, -10f));

        public float orthographicSize => m_Size;
        public float nearClipPlane => 0.3f;
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;

        float Aspect => Screen.height == 0 ? 1f : (float)Screen.width / Screen.height;

        /// <summary>
        /// Only the camera's position is used, not its rotation, and the view is always
        /// orthographic; Unity applies rotation and supports perspective cameras too.
        /// </summary>
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / (2f * m_Size * Aspect) + 0.5f, (p.y - c.y) / (2f * m_Size) + 0.5f, p.z - c.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 v = WorldToViewportPoint(p);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x / Screen.width - 0.5f) * 2f * m_Size * Aspect, c.y + (p.y / Screen.height - 0.5f) * 2f * m_Size, c.z + p.z);
        }

        internal static void Reset() => current = null;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);

        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + message);
            Player.Errors.Add(Convert.ToString(message));
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string file;

        internal static void Load(string path)
        {
            file = path ?? Environment.GetEnvironmentVariable("UNITY_PREFS_FILE") ?? "playerprefs.json";
            values = new Dictionary<string, object>();
            if (!File.Exists(file)) return;
            foreach (var kv in JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(file)))
                values[kv.Key] = kv.Value.ValueKind == JsonValueKind.Number ? kv.Value.GetInt32() : (object)kv.Value.GetString();
        }

        static Dictionary<string, object> Values
        {
            get { if (values == null) Load(null); return values; }
        }

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static string GetString(string key) => Values.TryGetValue(key, out object v) && v is string s ? s : "";

        // Every change is written through, so progress survives the program being killed.
        public static void SetInt(string key, int value) { Values[key] = value; Save(); }
        public static void SetString(string key, string value) { Values[key] = value; Save(); }

        public static void Save()
        {
            string json = JsonSerializer.Serialize(Values);
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
            File.WriteAllText(file, json);
        }
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaLocalAreaNetwork
    }

    public enum DeviceType { Desktop }

    public static class SystemInfo
    {
        /// <summary>
        /// Always Desktop, and deviceModel is the machine name; Unity reports the actual device
        /// type and hardware model.
        /// </summary>
        public static DeviceType deviceType => DeviceType.Desktop;
        public static string deviceModel => Environment.MachineName;
        public static string operatingSystem => Environment.OSVersion.ToString();
    }

    public static class Application
    {
        /// <summary>
        /// The entry assembly's name, where Unity returns the application's bundle identifier.
        /// </summary>
        public static string identifier => System.Reflection.Assembly.GetEntryAssembly().GetName().Name;
        public static NetworkReachability internetReachability => Player.Reachability;
        public static int targetFrameRate { get; set; }
        public static string dataPath => AppContext.BaseDirectory;

        public static void Quit() => Player.QuitRequested = true;
        /// <summary>
        /// Only logs the URL; Unity opens it in the system's browser or handling app.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);

        public static AsyncOperation LoadLevelAsync(string levelName)
        {
            var op = new AsyncOperation { scene = levelName };
            World.loads.Add(op);
            return op;
        }
    }

    public enum KeyCode
    {
        Escape = 27,
        LeftControl = 306
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        internal static bool mouseDown;
        internal static Vector3 mouse;

        public static Vector3 mousePosition => mouse;
        public static bool GetKey(KeyCode key) => held.Contains(key) || down.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        /// <summary>
        /// Only button 0 can report a press here; Unity reports each mouse button.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
    }

    public class Collider2D : Behaviour { }

    public struct RaycastHit2D
    {
        internal Collider2D collider;
        public Vector2 point { get; internal set; }
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        /// <summary>The nearest active collider the ray meets (at its origin when it starts inside one).</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            var hit = new RaycastHit2D();
            float best = float.MaxValue;
            foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
            {
                if (!c.enabled) continue;
                // the ray in the collider's own space, against the square -0.5..0.5
                Vector3 o = c.transform.InverseTransformPoint(new Vector3(origin.x, origin.y, c.transform.position.z));
                Vector3 e = c.transform.InverseTransformPoint(new Vector3(origin.x + direction.x, origin.y + direction.y, c.transform.position.z));
                var d = new Vector2(e.x - o.x, e.y - o.y);
                float near = 0f, far = float.MaxValue;
                foreach ((float p, float v) in new[] { (o.x, d.x), (o.y, d.y) })
                {
                    if (Mathf.Abs(v) < 1e-6f) { if (Mathf.Abs(p) > 0.5f) far = -1f; continue; }
                    float t1 = (-0.5f - p) / v, t2 = (0.5f - p) / v;
                    near = Mathf.Max(near, Mathf.Min(t1, t2));
                    far = Mathf.Min(far, Mathf.Max(t1, t2));
                }
                if (near > far || near >= best) continue;
                best = near;
                hit.collider = c;
                hit.point = origin + direction * near;
            }
            return hit;
        }
    }
}
