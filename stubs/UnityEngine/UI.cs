// Stands in for Unity's UI (UnityEngine.UI), UnityEvent (UnityEngine.Events) and the event system
// (UnityEngine.EventSystems). Events keep and invoke their listeners (a listener's exception is
// logged, as the player logs it, and the next listener runs); a click reaches a Button only
// when it is active and interactable; graphics only keep their values. Adding any of these
// components makes the object's transform a RectTransform.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityStandIn;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        internal readonly List<System.Delegate> listeners = new List<System.Delegate>();

        public void RemoveAllListeners() => listeners.Clear();
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveListener(UnityAction call) => listeners.Remove(call);

        public void Invoke()
        {
            foreach (UnityAction a in listeners.ToArray())
            {
                try { a(); }
                catch (System.Exception e) { World.Fail(e); }
            }
        }
    }

    public abstract class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> a in listeners.ToArray())
            {
                try { a(arg0); }
                catch (System.Exception e) { World.Fail(e); }
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() => enabled && gameObject.ActiveInHierarchy;
    }

    public class EventSystem : UIBehaviour
    {
        static EventSystem current_;
        internal static bool pointerOverUi;

        /// <summary>
        /// When no active EventSystem exists, this creates one, unlike Unity, where
        /// EventSystem.current is null until a scene or script adds one.
        /// </summary>
        public static EventSystem current => World.SceneSingle(ref current_, "EventSystem", null);

        public GameObject currentSelectedGameObject { get; internal set; }

        /// <summary>
        /// This returns a flag that World.Frame clears at the end of each frame, whereas Unity
        /// raycasts the pointer against the UI.
        /// </summary>
        public bool IsPointerOverGameObject() => pointerOverUi;

        internal static void Reset() { current_ = null; pointerOverUi = false; }
    }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem) { }
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] Material m_Material;
        public RectTransform rectTransform => (RectTransform)transform;
        public Material material { get { return m_Material; } set { m_Material = value; } }
        /// <summary>
        /// The body is empty here, unlike Unity, where an Image resizes its RectTransform to its
        /// sprite's size.
        /// </summary>
        public virtual void SetNativeSize() { }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] float m_FillAmount = 1f;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = value; } }
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] string m_Text = "";
        public string text { get { return m_Text; } set { m_Text = value; } }
    }

    public class Selectable : UIBehaviour
    {
        [SerializeField] bool m_Interactable = true;

        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
        public Animator animator => GetComponent<Animator>();
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        readonly ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick => m_OnClick;

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && interactable) m_OnClick.Invoke();
        }
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }

        readonly ToggleEvent m_OnValueChanged = new ToggleEvent();
        [SerializeField] bool m_IsOn;

        public ToggleEvent onValueChanged => m_OnValueChanged;

        public bool isOn
        {
            get { return m_IsOn; }
            set { if (m_IsOn == value) return; m_IsOn = value; m_OnValueChanged.Invoke(value); }
        }
    }

    public class InputField : Selectable
    {
        [SerializeField] string m_Text = "";
        public string text { get { return m_Text; } set { m_Text = value; } }
    }

    public class ScrollRect : UIBehaviour
    {
        [SerializeField] Vector2 m_Position;
        public Vector2 normalizedPosition { get { return m_Position; } set { m_Position = value; } }
    }

    public abstract class BaseMeshEffect : UIBehaviour { }

    public class Shadow : BaseMeshEffect
    {
        [SerializeField] Color m_EffectColor = new Color(0f, 0f, 0f, 0.5f);
        public Color effectColor { get { return m_EffectColor; } set { m_EffectColor = value; } }
    }

    public class Outline : Shadow { }
}
