/*
 * Shows a prompt to connect an account before asking friends for help. After a successful connect
 * it either opens AskForHelp with the stored request code or, when that code is -1, continues to
 * LevelCompleted. InitInfo stores the code and shows the dialog. Connect disables both buttons,
 * subscribes to the success and cancel events and starts the login. Either handler then re-enables
 * the buttons and removes both subscriptions. The singleton comes from SetInstance on first access
 * and is cleared in DestroyDialog, so a later Instance access calls SetInstance again.
 */
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json.Linq;

public class AskFriendsNotConnect : Dialog {
    private static AskFriendsNotConnect _instance;
    public Image popupBG;
    public Text tf_title;
    public Text tf_hint;
    public Button buttonConnect;
    public Text tf_buttonConnect;
    public Text tf_buttonClose;
    /// <summary>
    /// Request code from InitInfo: -1 means the dialog was opened on the level-completed path, and
    /// any other value is forwarded to AskForHelp after a successful connect.
    /// </summary>
    int whatAsk;
    bool needShowAsk;

    public static AskFriendsNotConnect Instance {
        get {
            if (_instance == null) {
                SetInstance(out _instance);
            }
            return _instance;
        }
    }

    override public void Awake() {
        _instance = this;
        buttonClose = transform.FindChild("buttonClose").GetComponent<Button>();
        buttonConnect.onClick.AddListener(Connect);

        base.Awake();

        GameEvents.OnLocanizationChanged += UpdateLocalization;
        UpdateLocalization();

        // Closing runs Check, so on the -1 path declining to connect still leads on to
        // LevelCompleted.
        buttonClose.onClick.AddListener(Check);
    }

    void Connect() {
        // Both buttons stay disabled until a success or cancel callback arrives, so a second Login
        // cannot start while one is pending.
        buttonConnect.interactable = false;
        buttonClose.interactable = false;
        FacebookController.onConnectSuccess += onConnectSuccess;
        FacebookController.onConnectCanceled += FailConnect;
        needShowAsk = true;
        FacebookInterface.Instance.Login();
        SoundCollection.PlaySound("sound_click_button");
    }

    public void UpdateLocalization() {
        tf_title.text = Localization.t("button_ask");
        tf_hint.text = Localization.t("hint_ask_friends_not_connect");
        tf_buttonConnect.text = Localization.t("button_connect");
        tf_buttonClose.text = Localization.t("");
    }

    public void onConnectSuccess() {
        buttonConnect.interactable = true;
        buttonClose.interactable = true;

        FacebookController.onConnectSuccess -= onConnectSuccess;
        FacebookController.onConnectCanceled -= FailConnect;
        // For example, whatAsk 3 hides this dialog and calls AskForHelp.InitInfo(3), while whatAsk
        // -1 takes the else branch, where Check opens LevelCompleted.
        if (needShowAsk && whatAsk != -1) {
            DialogManager.HideDialog(this);
            AskForHelp.Instance.InitInfo(whatAsk);
        } else {
            DialogManager.HideDialog(this);

            Check();
        }
    }

    /// <summary>
    /// A cancel only restores the buttons and drops the subscriptions; the dialog stays open so the
    /// player can retry or close it.
    /// </summary>
    public void FailConnect() {
        buttonConnect.interactable = true;
        buttonClose.interactable = true;

        FacebookController.onConnectSuccess -= onConnectSuccess;
        FacebookController.onConnectCanceled -= FailConnect;
    }

    new void Update() {
    }

    void Check() {
        if (whatAsk == -1) {
            LevelCompleted.Instance.InitInfo();
        }
    }

    public void InitInfo(int WhatAsk) {
        buttonConnect.interactable = true;
        buttonClose.interactable = true;
        whatAsk = WhatAsk;
        if (whatAsk == -1) {
            EventAnalysis.Events("FBConnect_Show", "level", Main.user.levelsHistory.Count.ToString(), "place", Globals.gameType.ToString());
        }
        DialogManager.ShowDialog(this);
    }

    override public void DestroyDialog() {
        // GameEvents is used through its type name, so its event would keep this destroyed dialog
        // referenced if it were not unsubscribed here.
        GameEvents.OnLocanizationChanged -= UpdateLocalization;
        _instance = null;
        base.DestroyDialog();
    }
}
