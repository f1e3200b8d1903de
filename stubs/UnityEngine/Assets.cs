// Stands in for Unity's assets and rendering/audio/animation components. Resources reads text files
// from the Resources folder beside the build output; art (sprites, textures) is a blank placeholder;
// "Prefabs/X" is a blank prefab carrying the game's MonoBehaviour X. Rendering and audio only keep
// their values. Animator plays the clips registered with UnityStandIn.Player.Clip (state, length and
// the animation event it sends); an unregistered trigger is a state that lasts one frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityStandIn;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        internal static void Reset() => cache.Clear();

        static string FindFile(string path)
        {
            string dir = Path.GetDirectoryName(Path.Combine(Root, path));
            string name = Path.GetFileName(path);
            return Directory.Exists(dir) ? Directory.GetFiles(dir, name + ".*").OrderBy(f => f).FirstOrDefault() : null;
        }

        static Object Cached(string key, Func<Object> make)
        {
            if (!cache.TryGetValue(key, out Object o)) cache[key] = o = make();
            return o;
        }

        static TextAsset Text(string file) => file == null ? null : new TextAsset(File.ReadAllText(file)) { name = Path.GetFileNameWithoutExtension(file) };

        public static Object Load(string path)
        {
            if (path.StartsWith("Prefabs/")) return Load<GameObject>(path);
            return FindFile(path) != null ? Load<TextAsset>(path) : Load<Texture2D>(path);
        }

        /// <summary>
        /// Any type but TextAsset yields a blank object, or a blank prefab for GameObject, even
        /// where no file exists; Unity returns null for a path with no asset.
        /// </summary>
        public static T Load<T>(string path) where T : Object => (T)Cached(typeof(T).Name + ":" + path, () =>
        {
            string name = Path.GetFileName(path);
            if (typeof(T) == typeof(TextAsset)) return Text(FindFile(path));
            if (typeof(T) == typeof(GameObject)) return World.BlankPrefab(name);
            T blank = (T)Activator.CreateInstance(typeof(T), true);
            blank.name = name;
            return blank;
        });

        public static T[] LoadAll<T>(string path) where T : Object
        {
            string dir = Path.Combine(Root, path);
            // Only TextAsset loads here, and any other type gives an empty array; Unity returns
            // every asset of the asked type in the folder.
            if (typeof(T) != typeof(TextAsset) || !Directory.Exists(dir)) return new T[0];
            return Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f)
                .Select(f => (T)(Object)Text(f)).ToArray();
        }
    }

    public class TextAsset : Object
    {
        readonly string content;

        public TextAsset() : this("") { }
        public TextAsset(string text) { content = text; }

        public string text => content;
        public override string ToString() => content;
    }

    public class Texture : Object
    {
        internal int w = 100, h = 100;
        public int width => w;
        public int height => h;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { w = width; h = height; }
        internal Texture2D() { }
    }

    public sealed class Sprite : Object
    {
        Rect area = new Rect(0f, 0f, 100f, 100f);

        internal Sprite() { }

        // 100 pixels per unit, pivot in the middle
        public Bounds bounds => new Bounds(Vector3.zero, new Vector3(area.width / 100f, area.height / 100f, 0f));

        /// <summary>
        /// The pivot is ignored, so bounds stay centered; in Unity a pivot other than the middle
        /// shifts the bounds' center.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { area = rect, name = texture == null ? "" : texture.name };
    }

    public class Material : Object
    {
        [SerializeField] Color m_Color = new Color(1f, 1f, 1f, 1f);
        public Color color { get { return m_Color; } set { m_Color = value; } }
    }

    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] Material m_Material;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public Material material
        {
            get { return m_Material ?? (m_Material = new Material { name = name }); }
            set { m_Material = value; }
        }
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class SpriteRenderer : Renderer
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] Color m_Color = new Color(1f, 1f, 1f, 1f);

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
        public Color color { get { return m_Color; } set { m_Color = value; } }

        public override Bounds bounds
        {
            get
            {
                if (m_Sprite == null) return base.bounds;
                // Rotation is ignored here; Unity's bounds enclose the rotated sprite.
                Vector3 size = m_Sprite.bounds.size, s = transform.LossyScale;
                return new Bounds(transform.position, new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)));
            }
        }
    }

    public class TextMesh : Component
    {
        [SerializeField] string m_Text = "";
        [SerializeField] Color m_Color = new Color(1f, 1f, 1f, 1f);
        public string text { get { return m_Text; } set { m_Text = value; } }
        public Color color { get { return m_Color; } set { m_Color = value; } }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        [SerializeField] AudioClip m_Clip;
        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
        /// <summary>
        /// Play, Stop and PlayOneShot do nothing here; Unity plays or stops the clip through its
        /// audio system.
        /// </summary>
        public void Play() { }
        public void Stop() { }
        public void PlayOneShot(AudioClip clip) { }
    }

    public class AnimationClip : Object
    {
        public float length => Player.clips.TryGetValue(name, out Player.ClipInfo clip) ? clip.length : 0f;
    }

    public class Animation : Behaviour
    {
        [SerializeField] AnimationClip m_Clip;
        public AnimationClip clip { get { return m_Clip; } set { m_Clip = value; } }
        public bool Play() => m_Clip != null;
    }

    public class RuntimeAnimatorController : Object { }

    public struct AnimatorStateInfo
    {
        readonly string state;
        readonly float clipLength;

        internal AnimatorStateInfo(string state, float length) { this.state = state; clipLength = length; }

        public float length => clipLength;

        // A state answers to its own name and to its full path ("Base Layer.name").
        public bool IsName(string name) => !string.IsNullOrEmpty(state) &&
            (state == name || state.EndsWith("." + name) || name.EndsWith("." + state));
    }

    public class Animator : Behaviour
    {
        [SerializeField] RuntimeAnimatorController m_Controller;
        [SerializeField] float m_Speed = 1f;
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        internal string state = "";
        internal float end, length;
        internal int startFrame;
        internal string animationEvent;
        internal bool entered, playing;

        public float speed { get { return m_Speed; } set { m_Speed = value; } }

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return m_Controller; }
            set { m_Controller = value; entered = false; }
        }

        public void SetTrigger(string name) => Begin(name, false);
        public void Play(string stateName) => Begin(stateName, false);
        public void SetBool(string name, bool value) { bools[name] = value; if (value) Begin(name, true); }
        public bool GetBool(string name) => bools.TryGetValue(name, out bool b) && b;
        /// <summary>
        /// SetInteger and SetFloat are ignored here; Unity stores them as parameters for the
        /// controller's transitions.
        /// </summary>
        public void SetInteger(string name, int value) { }
        public void Rebind() { bools.Clear(); state = ""; playing = false; entered = false; }
        public void SetFloat(string name, float value) { }

        /// <summary>
        /// layerIndex is ignored, so every layer gives this one state, unlike Unity's per-layer
        /// states.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(state, length);

        internal void Begin(string name, bool onlyRegistered)
        {
            if (!Player.clips.TryGetValue(name, out Player.ClipInfo clip))
            {
                if (onlyRegistered) return;
                clip = new Player.ClipInfo { state = name };
            }
            state = clip.state ?? name;
            length = clip.length;
            end = World.time + clip.length;
            startFrame = World.frame;
            animationEvent = clip.animationEvent;
            playing = true;
        }
    }
}
