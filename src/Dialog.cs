/*
 * Provides the shared popup behaviour for dialogs. Initialize runs once per object: it registers
 * with DialogManager, deactivates the object, scales and positions it from its "popupBG" child,
 * and subscribes to screen-size changes. A subclass Instance getter calls SetInstance, which loads
 * the prefab named after the type, parents it to a canvas and initializes it. Show slides the
 * popup in from above, and OnHide plays the close sound and destroys destroyable dialogs.
 * Subclasses assign buttonClose in Awake so Start can bind it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Dialog : MonoBehaviour
{
    public static int instance;

    public string dialogName;

    protected Button buttonClose;   // Owned by subclass

    public static Dialog dlg;

    /// <summary>
    /// Extra margin per side added to the popupBG size in setScale; zero adds none.
    /// </summary>
    private int scaleShiftX = 0; // Scale
    private int scaleShiftY = 0; // Scale

    public bool initialized = false;
    private bool animating = false;
    private SimpleTween tween;

    /// <summary>
    /// Checked by OnHide; when true, hiding destroys the dialog.
    /// </summary>
    internal bool destroyable = false;

    //--------------------------------------------------------------------------------------------

    protected bool animatedShow = true;
    public virtual void Awake()
    {
        Initialize();
    }

    public virtual void Initialize()
    {
        // The guard lets both Awake and SetInstance call this while the body runs only once.
        if (!initialized)
        {
            initialized = true;
            // Also the name OnBtnCloseClick passes to DialogManager.HideDialog.
            this.dialogName = GetType().Name; // Dialog name
            DialogManager.RegisterDialog(this);

            this.gameObject.SetActive(false); // Immediately invisible

            // Scaling comes first because setCenterPos reads the new localScale.
            this.setScale();
            setCenterPos();

            // Bind to scale change event
            GameEvents.OnScreenSizeChanged += this.OnScreenSizeChanged;
            // Both handlers run on a resize: the layout is recomputed, and any running show tween
            // is dropped so it stops moving the popup.
            GameEvents.OnScreenSizeChanged += AnimationFix;
        }
    }
    protected void AnimationFix()
    {
        if (animating)
        {
            animating = false;
            SimpleTween.Remove(tween);
        }
    }

    protected static void SetInstance<T>(out T _instance) where T : Dialog
    {
        // The prefab path is "Prefabs/" plus the type name, such as "Prefabs/BoosterOffer", and
        // the object is parented to the GameObject named "Canvas".
        _instance = ((GameObject)Instantiate(Resources.Load("Prefabs/" + typeof(T).Name))).GetComponent<T>();
        _instance.transform.SetParent(GameObject.Find("Canvas").transform);
        _instance.setCenterPos();
        _instance.Initialize();
    }
    protected static void SetInstance<T>(string canvasName, out T _instance) where T : Dialog
    {
        _instance = ((GameObject)Instantiate(Resources.Load("Prefabs/" + typeof(T).Name))).GetComponent<T>();
        _instance.transform.SetParent(GameObject.Find(canvasName).transform);
        // This overload also resets the local position to the chosen canvas origin.
        _instance.transform.localPosition = Vector3.zero;
        _instance.setCenterPos();
        _instance.Initialize();
    }

    protected virtual void Start()
    {
        if (buttonClose != null)
        {
            buttonClose.onClick.AddListener(this.OnBtnCloseClick);
        }
    }

    // 4 Button Action

    internal virtual void OnBtnCloseClick()
    {
        DialogManager.HideDialog(dialogName);
    }

    //3 Size & Position 

    protected virtual void setCenterPos()
    {
        RectTransform rt = gameObject.GetComponent<RectTransform>();
        rt.position = new Vector3(0, 0, 0);
        float k = rt.localScale.x; // Popup scale
        float kY = rt.localScale.y; // Popup scale
        Transform popupBGTransform = gameObject.transform.FindChild("popupBG"); // Popup child
        RectTransform popupBG = popupBGTransform.gameObject.GetComponent<RectTransform>();
        int shiftX = (int)((popupBG.sizeDelta.x / 2) * k);
        // With a 600 by 800 popupBG, scale 0.5 and Screen.height 1000, shiftX is 150 and shiftY is
        // (500 + 200) / 2 = 350, giving anchoredPosition (-150, 350).
        int shiftY = (Screen.height / 2 + (int)(popupBG.sizeDelta.y / 2 * k)) / 2;

        rt.anchoredPosition = new Vector3(-shiftX, shiftY, 0);
    }

    protected virtual void setScale()
    {
        Transform popupBGTransform = gameObject.transform.FindChild("popupBG");
        RectTransform popupBG = popupBGTransform.gameObject.GetComponent<RectTransform>();

        float needWidth = popupBG.sizeDelta.x + scaleShiftX * 2;
        float needHeight = popupBG.sizeDelta.y + scaleShiftY * 2;

        float k1 = (float)Screen.width / needWidth;
        float k2 = (float)Screen.height / needHeight;

        // Fits to 90% of the tighter axis: a 1080 by 1920 screen and a 600 by 800 background give
        // k1 1.8 and k2 2.4, so k is 1.62.
        float k = Mathf.Min(k1 * 0.9f, k2 * 0.9f);

        RectTransform rt = gameObject.GetComponent<RectTransform>();
        rt.localScale = new Vector3(k, k, 1);

    }

    public virtual void OnScreenSizeChanged()
    {
        this.setScale();
        setCenterPos();
    }

    //---------------------------------------------------------------------------------------------

    public virtual void Show()
    {
        if (animatedShow)
        {
            AnimatedShow();
        }

        SoundCollection.PlaySound("sound_window_open");
    }

    public virtual void OnHide()
    {
        SoundCollection.PlaySound("sound_window_close");
        if (destroyable)
        {
            DestroyDialog();
            // After destruction, only the layout handler is detached from the screen-size event.
            GameEvents.OnScreenSizeChanged -= this.OnScreenSizeChanged;
        }
    }

    public virtual void DestroyDialog()
    {
        DialogManager.UnloadDialog(this);
        Destroy(this.gameObject);
    }

    public void ClickClose()
    {
        if (this.buttonClose != null)
        {
            // A simulated click runs every listener on the close button, both the base one and any
            // added by a subclass.
            buttonClose.OnPointerClick(new PointerEventData(EventSystem.current));
        }
    }

    public void AnimatedShow()
    {
        // A second call is ignored while a slide is running.
        if (animating)
        {
            return;
        }
        animating = true;

        RectTransform rt = GetComponent<RectTransform>();
        Vector3 tweenTo = rt.anchoredPosition;
        // Starts one screen height above its place and tweens back over 0.5 seconds with ease-out;
        // the completion sets the exact target.
        rt.anchoredPosition += new Vector2(0, Screen.height);

        tween = SimpleTween.TweenTo(rt, tweenTo, 0.5f, () =>
        {
            animating = false;
            rt.anchoredPosition = tweenTo;
        }, null, SimpleTween.EaseFunctionType.EASE_OUT);
    }
}
