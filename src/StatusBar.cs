/*
 * Top bar for the map screen, showing lives, the life timer, coins and messages, with buttons that
 * open other dialogs through their InitInfo. Awake finds its child objects by fixed names, scales
 * the bar to the screen and starts with the settings panel closed. Start wires the click handlers.
 * Update refreshes the counters every frame and closes the settings panel on UI clicks outside it.
 * It also plays the shop highlight at random 10–29 second intervals. HideMap and ShowMap switch
 * between the map and the game.
 */
using UnityEngine;
using UnityEngine.UI;
using System;


public class StatusBar : MonoBehaviour {
    private static StatusBar _instance;
    public Button buttonDaiilyBonusIdle;
    public Button livesBlock;
    public Button coinsBlock;
    public Button messagesBlock;

    public Image settings;
    public Button buttonShop;
    public Button buttonAddLives;
    public Button buttonAddCoins;
    public Button buttonMessages;
    public GameObject buttonMoreGame;
    public Button buttonSettings;

    public Text textFieldLivesCount;
    public Text textFieldTimer;
    public Text textFieldCoins;
    public Text textFieldMessages;

    public Image soundSettingsOff;
    public SoundSettings soundSettings;
    public Button buttonOff;
    public Button buttonHelp;
    public Button buttonFacebook;

    public float width;
    public float height;

    private float timeShow;
    private float currentTime;
    public bool isGameStarted;

    /// <summary>
    /// Not created on demand; stays null until Awake runs.
    /// </summary>
    public static StatusBar Instance {
        get
        {
            return _instance;
        }
    }

    void Awake() {
        _instance = this;

        livesBlock = gameObject.transform.FindChild("livesBlock").gameObject.GetComponent<Button>();
        coinsBlock = gameObject.transform.FindChild("coinsBlock").gameObject.GetComponent<Button>();
        messagesBlock = gameObject.transform.FindChild("messagesBlock").gameObject.GetComponent<Button>();

        textFieldLivesCount = livesBlock.transform.FindChild("textFieldLivesCount").gameObject.GetComponent<Text>();
        textFieldTimer = livesBlock.transform.FindChild("textFieldValue").gameObject.GetComponent<Text>();
        textFieldCoins = coinsBlock.transform.FindChild("textFieldValue").gameObject.GetComponent<Text>();
        textFieldMessages = messagesBlock.transform.FindChild("textFieldValue").gameObject.GetComponent<Text>();

        buttonShop = transform.FindChild("buttonShop").gameObject.GetComponent<Button>();
        buttonAddLives = livesBlock.transform.FindChild("buttonBuy").gameObject.GetComponent<Button>();
        buttonAddCoins = coinsBlock.transform.FindChild("buttonBuy").gameObject.GetComponent<Button>();
        buttonMessages = messagesBlock.transform.FindChild("buttonMessages").gameObject.GetComponent<Button>();

        settings = gameObject.transform.FindChild("settings").gameObject.GetComponent<Image>();

        buttonSettings = settings.transform.FindChild("buttonSettings").gameObject.GetComponent<Button>();
        soundSettingsOff = settings.transform.FindChild("settingsOff").gameObject.GetComponent<Image>();
        soundSettings = settings.transform.FindChild("settingsOn").gameObject.GetComponent<SoundSettings>();
        buttonHelp = soundSettings.transform.FindChild("buttonHelp").gameObject.GetComponent<Button>();
        buttonFacebook = soundSettings.transform.FindChild("buttonFacebook").gameObject.GetComponent<Button>();
        soundSettings.Awake();

        setScale();

        GameEvents.OnScreenSizeChanged += OnScreenSizeChanged;
        GameEvents.OnLocanizationChanged += UpdateLocalization;
        UpdateLocalization();
        // The settings panel starts closed. soundSettingsOff and soundSettings are kept in
        // opposite states from here on.
        soundSettings.gameObject.SetActive(false);
    }

    void Start() {
        buttonSettings.onClick.AddListener(OnSettingsShowClick);
        buttonMoreGame.SetActive(false);
        buttonAddLives.onClick.AddListener(ShowGetMoreLives);
        livesBlock.onClick.AddListener(ShowGetMoreLives);
        buttonAddCoins.onClick.AddListener(ShowBank);
        coinsBlock.onClick.AddListener(ShowBank);
        messagesBlock.onClick.AddListener(ShowMessages);
        buttonShop.onClick.AddListener(ShowShop);
        buttonHelp.onClick.AddListener(ShowHelp);
        buttonFacebook.onClick.AddListener(ShowFacebook);
        // Integer Random.Range excludes the maximum, so the first highlight comes after 10 to 29
        // seconds.
        timeShow = UnityEngine.Random.Range(10, 30);
        // The more-games button stays hidden until the manager raises its load event. The handler
        // is attached only if the manager already exists at Start.
        if (ChartboostManager.CM != null) {
            ChartboostManager.CM.eventLoadMoreGames += () => {
                buttonMoreGame.SetActive(true);
            };
        }
    }

    public void ShowGetMoreLives() {
        GetMoreLives.Instance.InitInfo();
    }

    public void ShowFacebook() {
        // Reports the levelsHistory count plus one as the level.
        EventAnalysis.Events("FBConnect_Click", "level", (Main.user.levelsHistory.Count + 1).ToString());
        if (FB.IsLoggedIn) {
            FacebookLogout.Instance.InitInfo();
        }
        else {
            FacebookInterface.Instance.Login();
        }
    }

    public void ShowBank() {
        Bank.Instance.InitInfo(string.Empty);
        EventAnalysis.Events("Coins_bank_open", "level", (Main.user.levelsHistory.Count + 1).ToString(), "place", Globals.gameType.ToString());
    }

    public void ShowMessages() {
        Messages.Instance.InitInfo();
    }

    public void ShowShop() {
        Shop.Instance.InitInfo();
    }

    public void ShowHelp() {
        Help.Instance.InitInfo();
    }

    void OnScreenSizeChanged() {
        setScale();
    }

    void Update() {
        UpdateTimer();

        // Only clicks over UI count. They close the panel when nothing is selected or the
        // selection is outside the settings hierarchy.
        if (Input.GetMouseButtonDown(0) && UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject()) {
            if (UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject == null || !(UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.transform.IsChildOf(settings.transform))) {
                soundSettings.gameObject.SetActive(false);
                soundSettingsOff.gameObject.SetActive(true);
            }
        }
        // Counts up to timeShow, then resets, draws a new interval and plays the shop highlight.
        if (timeShow > currentTime) {
            currentTime += Time.deltaTime;
        }
        else {
            currentTime = 0;
            timeShow = UnityEngine.Random.Range(10, 30);
            buttonShop.animator.Play("highlighte");
        }
    }

    void OnSettingsShowClick() {
        SoundCollection.PlaySound("sound_click_button");
        soundSettings.gameObject.SetActive(!soundSettings.gameObject.activeSelf);
        soundSettingsOff.gameObject.SetActive(!soundSettingsOff.gameObject.activeSelf);
    }


    /// <summary>
    /// While a lives timer exists, shows its time and the buy button. With no timer and full lives,
    /// hides the button and shows the max text. With no timer and fewer lives, the previous text
    /// and button state stay as they were.
    /// </summary>
    void UpdateTimer() {
        if (Main.user.livesTimer != null) {
            textFieldTimer.text = Main.user.livesTimer.GetTimeString("MM:SS");
            buttonAddLives.gameObject.SetActive(true);
        }
        else {
            if (Main.user.lives == Main.user.maxLives) {
                buttonAddLives.gameObject.SetActive(false);
                textFieldTimer.text = Localization.t("lives_max");
            }
        }
        textFieldCoins.text = Main.user.coins.ToString();
        textFieldMessages.text = Main.user.messages.ToString();
        textFieldLivesCount.text = Main.user.lives.ToString();
    }

    /// <summary>
    /// Both orientations divide by the width field. The size is then set to the screen size in
    /// unscaled units so the bar covers the screen. E.g. width 1024 on 1920×1080 gives scale 1.875
    /// and a size of 1024×576.
    /// </summary>
    protected void setScale() {
        float scale;
        if (Screen.width > Screen.height) {
            scale = Screen.width / width;
        }
        else {
            scale = Screen.height / width;
        }

        RectTransform rect = gameObject.GetComponent<RectTransform>();
        rect.localScale = new Vector3(scale, scale, 1);

        rect.anchoredPosition = Vector2.zero;
        rect.sizeDelta = new Vector2(Screen.width / scale, Screen.height / scale) ;

    }

    /// <summary>
    /// Hides the map and this bar and flags the game as started. Both game layouts then lay out
    /// again for the new state.
    /// </summary>
    public void HideMap() {
        Map.Instance.SetVisible(false);
        Instance.gameObject.SetActive(false);
        isGameStarted = true;
        MainGame.Instance.OnScreenSizeChanged();
        MainGameVertical.Instance.OnScreenSizeChanged();
    }

    public void ShowMap() {

        // The current field is destroyed before the map comes back, and the daily bonus is checked
        // last.
        Globals.field.DestroyObject();
        Map.Instance.SetVisible(true);
        Instance.gameObject.SetActive(true);
        isGameStarted = false;
        MainGame.Instance.OnScreenSizeChanged();
        MainGameVertical.Instance.OnScreenSizeChanged();
        Map.Instance.checkDailyBonus();
    }

    public void UpdateLocalization() {
        buttonShop.transform.Find("tf_shop").GetComponent<Text>().text = Localization.t("info_statusbar_shop");
    }


}
