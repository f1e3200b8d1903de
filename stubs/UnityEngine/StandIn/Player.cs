// The Unity stand-in's own controls, for the start (host/) and the tests: what Unity's player, its
// input and its screen would do. Scenes are builder delegates registered by name; the animation
// clips that the game's assets would hold (state, length, animation event) are registered here too.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityStandIn
{
    public static class Player
    {
        internal class ClipInfo
        {
            public string state, animationEvent;
            public float length;
        }

        internal static readonly Dictionary<string, ClipInfo> clips = new Dictionary<string, ClipInfo>();

        /// <summary>Exceptions thrown by game code run from the player, and Debug.LogError messages.</summary>
        public static readonly List<string> Errors = new List<string>();

        /// <summary>Set by Application.Quit and by Quit.</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>What Application.internetReachability reports.</summary>
        public static NetworkReachability Reachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        /// <summary>Game seconds played since the start (or the last Reset).</summary>
        public static float Time => World.time;

        /// <summary>Registers a scene: build makes its objects (new GameObject, AddComponent, fields).
        /// Awake runs after build returns, for the active objects in the order they were made.</summary>
        public static void AddScene(string name, Action build) => World.scenes[name] = build;

        /// <summary>Loads a registered scene at once (the first scene; later ones come through
        /// Application.LoadLevelAsync). Objects of the previous scene are destroyed unless kept.</summary>
        public static void LoadScene(string name) => World.LoadScene(name);

        /// <summary>An animation clip as the game's assets hold it. name is a trigger, a state given
        /// to Play, a bool set true, a RuntimeAnimatorController's name (its entry clip) or an
        /// AnimationClip's name (its length). While it plays the animator is in state (default:
        /// name); after length game seconds it leaves it and sends animationEvent (if any) to the
        /// animator's object or its nearest parent.</summary>
        public static void Clip(string name, float length, string state = null, string animationEvent = null)
            => clips[name] = new ClipInfo { state = state, length = length, animationEvent = animationEvent };

        /// <summary>A blank prefab (not in the scene, no Awake) for fields that hold prefabs. Made
        /// inside a scene's build, its blanks are filled in after build returns.</summary>
        public static GameObject Prefab(string name) => World.BlankAsset(name);

        /// <summary>The object's children are all there: no blank child is made up for it.</summary>
        public static void Seal(GameObject go) => go.seal = true;

        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++) World.Frame();
        }

        public static void Seconds(float seconds)
        {
            float end = World.time + seconds;
            while (World.time < end - 1e-4f) World.Frame();
        }

        /// <summary>Real time passes: frames run at their rate until the seconds have gone by on the
        /// clock (timers of real time, such as System.Timers, go off meanwhile).</summary>
        public static void Sleep(float seconds)
        {
            var clock = System.Diagnostics.Stopwatch.StartNew();
            while (clock.Elapsed.TotalSeconds < seconds)
            {
                World.Frame();
                System.Threading.Thread.Sleep((int)(World.dt * 1000f));
            }
        }

        /// <summary>Clicks the active object found by name (or "a/b" path) as Unity's input would: a
        /// Button gets onClick if active and interactable, a Toggle flips; any other object gets
        /// OnMouseEnter and OnMouseDown, a frame later OnMouseUp, OnMouseUpAsButton and
        /// OnMouseExit, unless its Collider2D is disabled (the tap then hits nothing). Returns
        /// whether anything received the click.</summary>
        public static bool Click(string name) => Click(World.Find(name));

        /// <summary>Clicks this object (one of several of the same name) as Click(name) does.</summary>
        public static bool Click(GameObject g)
        {
            if (g == null || !g.ActiveInHierarchy) return false;
            World.StartNew(World.behaviours.ToArray());
            EventSystem.current.currentSelectedGameObject = g.Has<Selectable>() != null ? g : null;
            Input.mouseDown = true;
            EventSystem.pointerOverUi = g.transform is RectTransform;
            Input.mouse = Camera.main.WorldToScreenPoint(g.transform.position);
            if (g.Has<Button>() is Button b)
            {
                if (!b.IsActive() || !b.interactable) return false;
                b.OnPointerClick(new PointerEventData(EventSystem.current));
                return true;
            }
            if (g.Has<Toggle>() is Toggle t)
            {
                if (!t.IsActive() || !t.interactable) return false;
                t.isOn = !t.isOn;
                return true;
            }
            if (g.Has<Collider2D>() is Collider2D collider && !collider.enabled) return false;
            bool hit = World.Send(g, "OnMouseEnter", null, false) | World.Send(g, "OnMouseDown", null, false);
            World.Frame();
            if (g.destroyed) return hit;
            return World.Send(g, "OnMouseUp", null, false) | World.Send(g, "OnMouseUpAsButton", null, false)
                | World.Send(g, "OnMouseExit", null, false) | hit;
        }

        /// <summary>A finger drag: pressed on from (OnMouseEnter, OnMouseDown), moved onto to over four
        /// frames and released there a frame later (OnMouseUp, OnMouseExit; no OnMouseUpAsButton, as
        /// the release is not over the pressed object).</summary>
        public static void Drag(GameObject from, GameObject to)
        {
            Vector3 start = Camera.main.WorldToScreenPoint(from.transform.position), end = Camera.main.WorldToScreenPoint(to.transform.position);
            Input.mouseDown = true;
            Input.mouse = start;
            World.Send(from, "OnMouseEnter", null, false);
            World.Send(from, "OnMouseDown", null, false);
            for (int i = 1; i <= 5; i++)
            {
                World.Frame();
                Input.mouse = Vector3.Lerp(start, end, Mathf.Min(1f, i / 4f));
            }
            if (from.destroyed) return;
            World.Send(from, "OnMouseUp", null, false);
            World.Send(from, "OnMouseExit", null, false);
        }

        /// <summary>Text typed into the active InputField found by name (or "a/b" path). Returns
        /// whether there was one.</summary>
        public static bool Type(string name, string text)
        {
            if (!(World.Find(name)?.Has<InputField>() is InputField field)) return false;
            field.text = text;
            return true;
        }

        /// <summary>Input.GetKeyDown(key) is true during the next frame.</summary>
        public static void PressKey(KeyCode key) => Input.down.Add(key);

        public static void HoldKey(KeyCode key, bool held)
        {
            if (held) Input.held.Add(key);
            else Input.held.Remove(key);
        }

        public static void SetScreen(int width, int height)
        {
            World.screenWidth = width;
            World.screenHeight = height;
        }

        /// <summary>The renderer: every active object, indented under its parent, with its texts,
        /// its buttons and toggles, and the game's components on it in &lt;&gt;.</summary>
        public static string Show()
        {
            var sb = new StringBuilder();
            foreach (GameObject g in World.roots.ToArray()) Show(g, 0, sb);
            return sb.ToString();
        }

        static void Show(GameObject g, int depth, StringBuilder sb)
        {
            if (!g.ActiveInHierarchy) return;
            sb.Append(' ', depth * 2).Append(g.name);
            foreach (Component c in g.comps)
            {
                if (c.destroyed) continue;
                if (c is Text text && text.enabled) sb.Append(" \"").Append(text.text).Append('"');
                else if (c is TextMesh mesh) sb.Append(" \"").Append(mesh.text).Append('"');
                else if (c is InputField field) sb.Append(" [input \"").Append(field.text).Append("\"]");
                else if (c is Button button) sb.Append(button.interactable ? " [button]" : " [button, off]");
                else if (c is Toggle toggle) sb.Append(toggle.isOn ? " [toggle on]" : " [toggle off]");
                else if (!World.IsStandIn(c.GetType())) sb.Append(" <").Append(c.GetType().Name).Append('>');
            }
            sb.AppendLine();
            foreach (Transform child in g.transform.children) Show(child.go, depth + 1, sb);
        }

        /// <summary>Sends OnApplicationPause(paused) to the active objects.</summary>
        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour mb in World.behaviours.ToArray())
                if (mb.awoken && !mb.destroyed && mb.go.ActiveInHierarchy) World.Call(mb, "OnApplicationPause", paused);
        }

        /// <summary>Quits as Unity would: OnApplicationQuit to the active objects, PlayerPrefs saved.</summary>
        public static void Quit()
        {
            foreach (MonoBehaviour mb in World.behaviours.ToArray())
                if (mb.awoken && !mb.destroyed && mb.go.ActiveInHierarchy) World.Call(mb, "OnApplicationQuit");
            PlayerPrefs.Save();
            QuitRequested = true;
        }

        /// <summary>A fresh world: every object gone (no OnDestroy), scenes, clips, time, screen,
        /// input and caches cleared, Random seeded with 1, PlayerPrefs loaded from prefsFile (null:
        /// UNITY_PREFS_FILE or playerprefs.json).</summary>
        public static void Reset(string prefsFile = null)
        {
            World.Reset();
            clips.Clear();
            Errors.Clear();
            QuitRequested = false;
            Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            Input.held.Clear();
            Input.down.Clear();
            Input.mouseDown = false;
            Camera.Reset();
            EventSystem.Reset();
            Resources.Reset();
            UnityEngine.Random.rng = new System.Random(1);
            PlayerPrefs.Load(prefsFile);
        }
    }
}
