/*
 * Runs the in-level popup that offers a paid continue when the player runs out of moves or time,
 * when the time bomb case is chosen, or when the exit button is pressed. InitInfo chooses which of
 * the two child panels is visible, which booster a continue grants, the price and the extra free
 * booster (both from the ProgressivGoods entry keyed by Globals.EndLevel), and the task status
 * rows, then shows the dialog. A paid continue goes from OnBuyHandler through an optional server
 * coin sync into Pay and then OnBoosterBought, which grants the booster and hides the popup. A
 * rewarded video goes from ClickAds to Reward, which records in PlayerPrefs that the level used
 * its free continue. Awake subscribes to game events and DestroyDialog removes them and clears the
 * static instance.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelFailedIngame : Dialog
{
    public Image popupBG;
    bool fromTimeBomb = false;
    bool fromExitButton = false;
    /// <summary>
    /// Booster granted by a continue; stays null for the exit popup, which makes OnBuyHandler only
    /// resume the game instead of charging.
    /// </summary>
    Booster currentItem;

    public RectTransform rect;
    
    //from timebomb and exit
    GameObject quit;
    GameObject outOfMoves;
    Text tf_price;
    Text tf_outOfMoves;
    public Text tf_task1;

    public Image task_Ok;
    public Image task_Fal;

    public Text tf_task2;
    
    public Image task2_Ok;
    public Image task2_Fal;

    public GameObject booster_free;
    public Image boosterIco;
    public Button buttonBuy;
    
    public Button buttonAds;
	public Text tf_Ads;

    [Header("HardPosition:")]
    public Vector2 centerButtonAds = new Vector2(36, -100);
    /// <summary>
    /// Buy button position used when a free booster is bundled; it is applied after the ad layout
    /// and so overrides it.
    /// </summary>
    public Vector2 positionButtonAdsFreeBooster = new Vector2(36, -100);

    public TargetsUIView targetView;

    RectTransform temp_Btn_buy;
    ProgressivEntity currentProgressiv;
    /// <summary>
    /// Buy button position used when the ad button is visible next to it.
    /// </summary>
    public Vector2 positionBuyAndAds;

    /// <summary>
    /// Static, so it keeps counting across dialog instances; InitInfo adds one per out-of-moves or
    /// out-of-time show, and once it exceeds 1 the ad button is hidden.
    /// </summary>
    public static int countShowOnLevel = 0;

    private static LevelFailedIngame _instance = null;
    public static LevelFailedIngame Instance
    {
        get
        {
            if (_instance == null)
                SetInstance(out _instance);
            return _instance;
        }
    }

    public override void Awake()
    {
        // Set before any lookups so the Instance getter returns this object and does not resolve a
        // new one.
        _instance = this;
        popupBG = gameObject.transform.FindChild("popupBG").gameObject.GetComponent<Image>();
        quit = transform.Find("Quit").gameObject;
        outOfMoves = transform.Find("OutOfMoves").gameObject;
        buttonAds.onClick.AddListener(ClickAds);

        // Listeners are cleared before adding, so each button gets one handler even if Awake runs
        // again. Continue on the exit panel also goes to OnBuyHandler, which resumes the game
        // because currentItem is null there.
        quit.transform.Find("btnQuit").GetComponent<Button>().onClick.RemoveAllListeners();
        quit.transform.Find("btnContinue").GetComponent<Button>().onClick.RemoveAllListeners();
        quit.transform.Find("btnQuit").GetComponent<Button>().onClick.AddListener(OnEndGameHandler);
        quit.transform.Find("btnContinue").GetComponent<Button>().onClick.AddListener(OnBuyHandler);

        // Taken from the hierarchy, so any value assigned in the inspector is replaced.
        buttonBuy = outOfMoves.transform.Find("btnPlay").GetComponent<Button>();
        outOfMoves.transform.Find("btnQuit").GetComponent<Button>().onClick.RemoveAllListeners();
        buttonBuy.onClick.RemoveAllListeners();
        outOfMoves.transform.Find("btnQuit").GetComponent<Button>().onClick.AddListener(OnEndGameHandler);
        buttonBuy.onClick.AddListener(OnBuyHandler);

        tf_price = outOfMoves.transform.Find("btnPlay/tf_btnPlayPrice")
            .GetComponent<Text>();

        tf_outOfMoves = outOfMoves.transform.Find("tf_title")
            .GetComponent<Text>();

        base.Awake();


        // Each subscription is undone in DestroyDialog; without that the events would still call
        // into a destroyed dialog.
        GameEvents.OnLocanizationChanged += UpdateLocalization;
        GameEvents.OnScreenSizeChanged += ChangeOrient;
        GameEvents.ChangePay += DesableFreeAds;

        // Called once by hand so texts and scale are right before the first event fires.
        UpdateLocalization();
        ChangeOrient();

        task_Fal = tf_task1.transform.FindChild("fals").GetComponent<Image>();
        task_Ok = tf_task1.transform.FindChild("ok").GetComponent<Image>();
        task2_Fal = tf_task2.transform.FindChild("fals").GetComponent<Image>();
        task2_Ok = tf_task2.transform.FindChild("ok").GetComponent<Image>();

        temp_Btn_buy = buttonBuy.GetComponent<RectTransform>();

		// Runs after UpdateLocalization, so this fixed text stays until the next localization
		// change event.
		tf_Ads.text = "Free Moves";
    }

    protected override void setCenterPos()
    {
        base.setCenterPos();
        // Re-centres the inner panel after the base class has placed the dialog.
        rect.anchoredPosition = Vector3.zero;
    }

    void ClickAds()
    {
        // The fourth argument is 1 minus the stored "movies_ads" count over COUNT_MOVIES_REVIEW;
        // with COUNT 3 and a stored 1 it is 1 - 1/3 ≈ 0.67, and with nothing stored the default
        // equals COUNT, giving 0. Reward is the success callback.
        EventAnalysis.videoAdsManager.ShowRewardVideo("out_of_moves", FreeEditionConfig.COUNT_MOVIES_REVIEW, Reward,
            1f - (float)PlayerPrefs.GetInt("movies_ads",FreeEditionConfig.COUNT_MOVIES_REVIEW)/(float)FreeEditionConfig.COUNT_MOVIES_REVIEW,
            TypeAds.Test, 0);
    }

    void Reward()
    {
        // Saved first, so RewardUsedBefore hides the ad option for the rest of this level.
        RewardSaveHistory();
        EventAnalysis.RewardSendEvent(EventAnalysis.videoAdsManager.currentAds.ToString(),"out_of_moves",Main.user.GetCurrentLevelInHistory.ToString());
        if (currentItem is BoosterAddMoves)
        {
            BoosterAddMoves booster = (BoosterAddMoves)currentItem;
            booster.AddBoost(1, "playOnePopupAds");
            booster.activate(3,1);
        }
        else
        {
            // Any item that is not BoosterAddMoves is cast to BoosterAddTime here, and a different
            // item type would throw on this cast.
            BoosterAddTime booster = (BoosterAddTime)currentItem;
            booster.AddBoost(1, "playOnePopupAds");
            booster.activate(6);
        }
        
        buttonBuy.interactable = true;
        // Clearing the flag lets play continue; OnEndGameHandler sets it instead.
        Globals.endGameInitialized = false;
        DialogManager.HideDialog(this);
    }

    void DesableFreeAds()
    {
        // Also runs on the ChangePay event, so the ad button disappears without reopening the
        // dialog.
        temp_Btn_buy.anchoredPosition = centerButtonAds;
        temp_Btn_buy.localScale = new Vector3(1,1,1);
        temp_Btn_buy.localRotation = Quaternion.identity;
        buttonAds.gameObject.SetActive(false);
    }

    void ActivateAds()
    {
        temp_Btn_buy.anchoredPosition = positionBuyAndAds;
        temp_Btn_buy.localScale = new Vector3(1, 1, 1);
        temp_Btn_buy.localRotation = Quaternion.identity;
        buttonAds.gameObject.SetActive(true);
    }

    public void UpdateLocalization()
    {
        quit.transform.Find("tf_title").GetComponent<Text>().text = Localization.t("popup_faliled_title");
        quit.transform.Find("tf_hint").GetComponent<Text>().text = Localization.t("level_failed_ingame_loseLife");
        quit.transform.Find("btnContinue/tf_btnContinue").GetComponent<Text>().text = Localization.t("level_failed_ingame_btnPlay");
        quit.transform.Find("btnQuit/tf_btnQuit").GetComponent<Text>().text = Localization.t("level_failed_ingame_btnQuit");

        outOfMoves.transform.Find("btnQuit/tf_btnQuit").GetComponent<Text>().text = Localization.t("level_failed_ingame_btnQuit");
        outOfMoves.transform.Find("btnPlay/tf_btnPlay").GetComponent<Text>().text = Localization.t("level_failed_ingame_btnPlay");

        tf_Ads.text = Localization.t("free_module_moves");
    }

    void ChangeOrient()
    {
        // Landscape uses 0.9 and portrait uses 1.1 as the fill factor in Resize.
        if (Screen.width > Screen.height)
        {
            Resize(0.9f);
        }
        else
        {
            Resize(1.1f);
        }
    }

    void Resize(float factor)
    {
        // Local rect hides the rect field; only the popupBG size is read here.
        var _object = gameObject.transform.FindChild("popupBG");
        var rect = _object.gameObject.GetComponent<RectTransform>();
        float width = rect.sizeDelta.x;
        float height = rect.sizeDelta.y;
        var ration1 = Screen.width / width;
        var ration2 = Screen.height / height;
        // Scale is the smaller screen-to-background ratio times the factor, so the whole
        // background fits on screen. Example: screen 1920x1080, background 800x600, factor 0.9
        // gives ratios 2.4 and 1.8, so the scale is 1.8 x 0.9 = 1.62.
        var ration = Mathf.Min(ration1 * factor, ration2 * factor);
        var baseRect = gameObject.GetComponent<RectTransform>();
        baseRect.localScale = new Vector3(ration, ration, 1);
    }

    internal void InitInfo(bool fromExitButton = false, bool fromTimeBomb = false)
    {
        this.fromTimeBomb = fromTimeBomb;
        this.fromExitButton = fromExitButton;

        // Exactly one of the exit panel and the out-of-moves panel is active.
        quit.gameObject.SetActive(fromExitButton);
        outOfMoves.gameObject.SetActive(!fromExitButton);

        if (fromExitButton)
        {
            currentItem = null;
        }
        else
        {
            if (fromTimeBomb)
            {
                currentItem = BoosterAddBombTime.instance;
                // EndLevel selects the price row; Pay raises it up to 3, so each later continue
                // reads the next row.
                currentProgressiv = ProgressivGoods.GetItemById(Globals.EndLevel);
                tf_price.text = currentProgressiv.cost.ToString();
            }
            else
            {
                if (GameLevel.current.taskType != TaskManager.Type.REACH_SCORE_TIME)
                {
                    currentItem = BoosterAddMoves.instance;
                    countShowOnLevel++;
                    tf_outOfMoves.text = Localization.t("level_failed_ingame_outOfMoves");
                }
                else
                {
                    currentItem = BoosterAddTime.instance;
                    countShowOnLevel++;
                    tf_outOfMoves.text = Localization.t("level_failed_ingame_outOfTime");
                }
                
                currentProgressiv = ProgressivGoods.GetItemById(Globals.EndLevel);
                // The ad is hidden after the first show on the level, after a saved reward, or
                // when the ads manager refuses. Otherwise it is shown only to non-paying users,
                // and for paying users the button keeps its earlier state.
                if (countShowOnLevel > 1 || RewardUsedBefore() || !EventAnalysis.videoAdsManager.CanUseReward(Main.user.GetCurrentLevelInHistory))
                {
                    DesableFreeAds();
                }
                else if (!Main.user.Pays)
                {
                    ActivateAds();
                }

                if (currentProgressiv.id_booster > 0)
                {
                    // Runs after the ad layout, so positionButtonAdsFreeBooster wins over the
                    // positions set just above.
                    ActiveFreeBooster();
                }
                else
                {
                    DisableFreeBooster();
                }

                tf_price.text = currentProgressiv.cost.ToString();
            }
        }

        // Task one counts as met once the score reaches the first star threshold.
        bool complete = Scores.current >= GameLevel.current.scoresStars[0];
       
        switch (GameLevel.current.taskType)
        {
            case TaskManager.Type.REACH_SCORE:
                tf_task1.text = Localization.t("level_start_task_score", GameLevel.current.scoresStars[0]);
                task_Ok.enabled = complete;
                task_Fal.enabled = !complete;
                tf_task2.gameObject.SetActive(false);
                break;

            case TaskManager.Type.REACH_SCORE_TIME:
                tf_task1.text = Localization.t("level_start_task_scoreInTime", GameLevel.current.scoresStars[0],
                    GameLevel.current.timeCount);
                task_Ok.enabled = complete;
                task_Fal.enabled = !complete;
                tf_task2.gameObject.SetActive(false);
                
                // For the exit popup the level timer is paused; OnBuyHandler unpauses it when
                // Continue is pressed.
                if (fromExitButton && GameLevel.current.taskType == TaskManager.Type.REACH_SCORE_TIME)
                {
                    ((TaskReachScoreTime) TaskManager.currentTask).timer.OnPause = true;
                }
                break;

            case TaskManager.Type.BLOW_ALL_GLASSES:
                // Here complete is reused to mean "no glass left": the grid scan sets it false at
                // the first glass found and stops, and row one checks the score again on its own.
                complete = true;

                tf_task1.text = Localization.t("level_start_task_score", GameLevel.current.scoresStars[0]);
                task_Ok.enabled = Scores.current >= GameLevel.current.scoresStars[0];
                task_Fal.enabled = !(Scores.current >= GameLevel.current.scoresStars[0]);
                tf_task2.gameObject.SetActive(true);
                tf_task2.text = Localization.t("level_start_task_blockers");

                for (int y = 0; y < GameConfig.FIELD_SIZE; y++)
                {
                    for (int x = 0; x < GameConfig.FIELD_SIZE; x++)
                    {
                        if (GameCell.GetGlass(y, x) != null)
                        {
                            complete = false;
                            break;
                        }
                    }
                    if (!complete)
                        break;
                }
                task2_Fal.enabled = !complete;
                task2_Ok.enabled = complete;
                break;

            case TaskManager.Type.COLLECT_ITEMS:
                // Collect tasks show the target panel instead of the two text rows.
                targetView.SetPanel(true);
                break;
        }

        DialogManager.ShowDialog(this);
    }

    void ActiveFreeBooster()
    {
        booster_free.SetActive(true);
        Booster.GetBoosterByType(currentProgressiv.id_booster).SetIcon(boosterIco);
        temp_Btn_buy.anchoredPosition = positionButtonAdsFreeBooster;
    }

    void DisableFreeBooster()
    {
        booster_free.SetActive(false);
    }

    void OnEndGameHandler()
    {
        com.nova.core.CoreEngineFrontController.ExternalInteraction(new com.nova.core.gameEngine.externalInteraction.EndGameInteraction());
        SoundCollection.PlaySound("sound_click_button");
        // Gives up the level; only the exit popup also leaves the level after hiding.
        TaskManager.OnGiveUp(fromExitButton);
        Globals.endGameInitialized = true;
        DialogManager.HideDialog(this);
        if (fromExitButton)
            TaskManager.ExitLevel();
    }

    bool RewardUsedBefore()
    {
        // Per-level PlayerPrefs key; any positive value means the free continue was already taken.
        int _t = PlayerPrefs.GetInt("out_of_moves_"+GameLevel.current.id,0);
        if (_t > 0)
            return true;

        return false;
    }

    void RewardSaveHistory()
    {
        PlayerPrefs.SetInt("out_of_moves_" + GameLevel.current.id, 1);
        PlayerPrefs.Save();
    }

    void OnBuyHandler()
    {
        SoundCollection.PlaySound("sound_click_button");
        // Disabled at once so a second tap can't start another purchase while a server sync is
        // pending. Pay, OnBoosterBought, Reward and Show turn it back on.
        buttonBuy.interactable = false;
        if (currentItem == null)
        {
            if (TaskManager.currentTask is TaskReachScoreTime)
                (TaskManager.currentTask as TaskReachScoreTime).timer.OnPause = false;
            DialogManager.HideDialog(this);
            return;
        }

        // A non-empty login id syncs coins with the server first, then pays inside the callback.
        // Offline players are charged locally.
        if (Main.user.lastLoginId != string.Empty)
        {
            ServerAPI.SyncCoin(json =>
            {
                ServerData.StartGame(json);
                Pay(true);
            });
        }
        else
        {
            Pay(false);
        }
    }
    
    void Pay(bool server)
    {
        // Without enough coins the button is re-enabled and the bank opens with the "ExtraMoves"
        // tag. Nothing is granted.
        if (Main.user.coins >= currentProgressiv.cost)
        {
            buttonBuy.interactable = false;
            BoosterOffer.Instance.currentBooster = currentItem;
            if (server)
            {
                // The negative cost is sent as a balance change. The booster is granted right
                // after this call, without waiting for the callback.
                ServerAPI.SaveBalance(obj =>
                {
                    ServerData.StartGame(obj);
                }, -currentProgressiv.cost);
            }
            else
            {
                Main.user.SpentCoins(currentProgressiv.cost, "playOn", "playOn", GameLevel.current.id);
            }
            OnBoosterBought();
            // Capped at 3, so later continues keep using the price row for 3.
            if (Globals.EndLevel < 3)
                Globals.EndLevel++;
            GameLevel.current.playOnShowNumber++;
            // Analytics parameters are a flat list of alternating keys and values; task
            // parameters, if any, go between "number" and "play_count".
            List<string> events = new List<string>();
            var numPlays = IncludeDll.instance.novaManager.GetCountPlay(GameLevel.current.id);
            var scenarioName = IncludeDll.instance.novaManager.GetScenarioName(GameLevel.current.id, numPlays);
            var taskParams = TaskManager.currentTask.GetAnalyticParameters();
            events.Add("level");
            events.Add(GameLevel.current.id.ToString());
            events.Add("number");
            events.Add(GameLevel.current.playOnShowNumber.ToString());
            if (taskParams != null) events.AddRange(taskParams);
            events.Add("play_count");
            events.Add(numPlays.ToString());
            events.Add("scenario");
            events.Add(scenarioName);
            events.Add("ball");
            events.Add(EventAnalysis.lastPourBall);
            events.Add("type");
            events.Add(EventAnalysis.lastPourType);
            EventAnalysis.Events("PlayOn", events.ToArray());
        }
        else
        {
            buttonBuy.interactable = true;
            Bank.Instance.InitInfo("ExtraMoves");
        }
    }

    public void OnBuyFail()
    {
        // Re-enables the buy button so the player can try again after a failed purchase.
        buttonBuy.interactable = true;
    }

    public void OnBoosterBought()
    {
        string sourceName = "playOnePopupPay";
        if (currentItem is BoosterAddMoves)
        {
            BoosterAddMoves booster = (BoosterAddMoves)currentItem;
            booster.AddBoost(1, sourceName);
            booster.activate();
        }
        else if (currentItem is BoosterAddTime)
        {
            BoosterAddTime booster = (BoosterAddTime)currentItem;
            booster.AddBoost(1, sourceName);
            booster.activate();
        }
        else
        {
            // Pay is reached only with a non-null currentItem, since OnBuyHandler returns early
            // for the exit popup, so this cast only meets the bomb booster.
            BoosterAddBombTime booster = (BoosterAddBombTime)currentItem;
            booster.AddBoost(1, sourceName);
            booster.activate();
        }

        // The bundled free booster from the price row is granted together with the continue.
        if (currentProgressiv.id_booster > 0)
        {
            Booster additionalBooster = Booster.GetBoosterByType(currentProgressiv.id_booster);
            additionalBooster.AddBoost(1, sourceName);
            additionalBooster.UpdateCount();
        }

        buttonBuy.interactable = true;
        Globals.endGameInitialized = false;
        DialogManager.HideDialog(this);
    }

    public override void Show()
    {
        base.Show();
        // Re-enabled on each show, because a purchase or cancel flow may have left the button
        // disabled.
        buttonBuy.interactable = true;
        
    }

    public override void DestroyDialog()
    {
        GameEvents.OnLocanizationChanged -= UpdateLocalization;
        GameEvents.OnScreenSizeChanged -= ChangeOrient;
        GameEvents.ChangePay -= DesableFreeAds;
        // Cleared so the next Instance access resolves a new dialog and does not return the
        // destroyed one.
        _instance = null;
        base.DestroyDialog();
    }
}
