/*
 * Rate prompt that stores the player's choice in PlayerPrefs "RateUsStatus" and leads on to the
 * level-completed dialog. InitInfo shows the prompt only when the network is reachable and the
 * stored choice is Later; otherwise it goes straight to LevelCompleted. OnHide also opens
 * LevelCompleted, so closing the prompt continues that flow. Scale follows orientation through the
 * screen-size event.
 */
using UnityEngine;
using UnityEngine.UI;

public class RateUsWindow : Dialog {
    /// <summary>
    /// Stored as an int: Rate 0, Later 1, Never 2.
    /// </summary>
    public enum Status {
        Rate,
        Later,
        Never
    }

    private static RateUsWindow _instance;
    public Image popupBG;
    public RectTransform rect;
    public Text text_title;
    public Text text_descrp;
    public Button RateUs;
    public Text text_RateUs;
    public Status status;

    public static RateUsWindow Instance {
        get
        {
            if (_instance == null)
            {
                SetInstance(out _instance);
            }
            return _instance;
        }
    }

    public override void Awake() {
        _instance = this;
        buttonClose = gameObject.transform.FindChild("popupBG/buttonClose").GetComponent<Button>();
        base.Awake();
        GameEvents.OnLocanizationChanged += UpdateLocalization;
        GameEvents.OnScreenSizeChanged += ChangeOrient;
        RateUs.onClick.AddListener(ClickRateUs);
        buttonClose.onClick.AddListener(OnBtnCloseClick);
        UpdateLocalization();
        ChangeOrient();
        // With no saved value the default 1 means Later, so a new player is eligible for the
        // prompt.
        status = (Status)PlayerPrefs.GetInt("RateUsStatus",1);

    }

    protected override void setCenterPos() {
        base.setCenterPos();
        // Resets the inner rect to its anchor after the base positioning.
        rect.anchoredPosition = Vector3.zero;
    }

    public void UpdateLocalization() {
        text_title.text = Localization.t("popup_rateus_title");
        text_descrp.text = Localization.t("popup_rateus_descr");
        text_RateUs.text = Localization.t("popup_rateus_buttonRate");
    }

    /// <summary>
    /// Landscape fits the popup to 60% of the screen, portrait to 80%.
    /// </summary>
    void ChangeOrient() {
        if (Screen.width > Screen.height) {
            Resize(0.6f);
        }
        else {
            Resize(0.8f);
        }
    }

    /// <summary>
    /// Saving Rate stops InitInfo from showing the prompt again. The store page is opened for the
    /// ID returned by RateUsSetting.
    /// </summary>
    void ClickRateUs() {
        status = Status.Rate;
        PlayerPrefs.SetInt("RateUsStatus", (int)status);
        DialogManager.HideDialog(this);
        LocalStorage.Save();
        Application.OpenURL("market://details?id=" + RateUsSetting.getAndroidID());
        EventAnalysis.Events("RateUs_Choice", "level", Main.user.levelsHistory.Count.ToString(), "choise", "Rate");
    }

    /// <summary>
    /// Later keeps the prompt eligible, while Never below stops it.
    /// </summary>
    void ClickLater() {
        status = Status.Later;
        PlayerPrefs.SetInt("RateUsStatus", (int)status);
        EventAnalysis.Events("RateUs_Choice", "level", Main.user.levelsHistory.Count.ToString(), "choise", "Later");
        DialogManager.HideDialog(this);
    }

    void ClickNever() {
        status = Status.Never;
        PlayerPrefs.SetInt("RateUsStatus", (int)status);
        EventAnalysis.Events("RateUs_Choice", "level", Main.user.levelsHistory.Count.ToString(), "choise", "Never");
        DialogManager.HideDialog(this);
    }

    /// <summary>
    /// Scales popupBG to the given share of the tighter screen side. E.g. bg 500×400 on 1080×1920
    /// at 0.8: min(1.728, 3.84) = 1.728.
    /// </summary>
    void Resize(float factor) {
        Transform popupBG_t = gameObject.transform.FindChild("popupBG");
        RectTransform popupBG = popupBG_t.gameObject.GetComponent<RectTransform>();

        float width = popupBG.sizeDelta.x;
        float height = popupBG.sizeDelta.y;

        float scaleX = Screen.width / width;
        float scaleY = Screen.height / height;

        float scale = Mathf.Min(scaleX * factor, scaleY * factor);

        RectTransform popup = gameObject.GetComponent<RectTransform>();
        popup.localScale = new Vector3(scale, scale, 1);
    }

    /// <summary>
    /// When the prompt is skipped, LevelCompleted opens directly.
    /// </summary>
    internal void InitInfo() {
        if (Application.internetReachability != NetworkReachability.NotReachable && status == Status.Later) {
            DialogManager.ShowDialog(this);
        }
        else {
            LevelCompleted.Instance.InitInfo();
        }
    }

    /// <summary>
    /// Removes both event handlers and the rate listener added in Awake.
    /// </summary>
    public override void DestroyDialog() {
        GameEvents.OnLocanizationChanged -= UpdateLocalization;
        GameEvents.OnScreenSizeChanged -= ChangeOrient;
        RateUs.onClick.RemoveListener(ClickRateUs);
        _instance = null;
        base.DestroyDialog();

    }

    public override void OnHide() {
        LevelCompleted.Instance.InitInfo();
    }
}
