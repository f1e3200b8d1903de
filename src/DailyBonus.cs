/*
 * Runs a prize wheel over eight boosters. InitInfo places one prefab per booster around the
 * sectors image and shows the dialog, and Update spins the wheel every frame. StopWheel picks the
 * prize with weighted odds and starts braking; once the speed reaches zero, the prize icon, the
 * prize name and the claim button appear. ClaimPrize grants the booster, marks the dialog
 * destroyable and hides it. StopWheel and Update share the spin state in stopping,
 * stoppingStarted, rotationSpeed and boosterIdStopOn.
 */
using UnityEngine;
using UnityEngine.UI;
using com.nova.core.utils;

public class DailyBonus : Dialog
{
    private static DailyBonus _instance;

    public Image popupBG;
    public Button buttonStop;
    public Button buttonClaim;

    public Text textFieldStop;
    public Text textFieldClaim;
    public Image wheelBasic;
    public Image sectors;
    public Image reflex;
    public Image center;
    public Text textFieldTitle;
    public Text textFieldHint;
    public GameObject winBlock;
    public Text textFieldBoosterName;

    public Image bubbleMiddle;

    public Text tf_Ads;

    public GameObject boosterPrefab;

    public Booster[] boostersList;

    /// <summary>
    /// stopping is set by StopWheel; stoppingStarted marks the frame on which the wheel snapped to
    /// the prize angle.
    /// </summary>
    public bool stopping = false;
    public bool stoppingStarted = false;
    public bool stoppingEnded = false;
    public Button buttonAds;
    /// <summary>
    /// Overwritten by StopWheel before Update reads it for the result.
    /// </summary>
    public int boosterIdStopOn = 2;
    /// <summary>
    /// Degrees per second; Update turns the wheel by this much scaled by frame time.
    /// </summary>
    float rotationSpeed = 360f;
    /// <summary>
    /// Degrees per second lost each second once braking starts.
    /// </summary>
    public float breakSpeed = 90.6f;

    public static DailyBonus Instance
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
        _instance = this;

        buttonClose = gameObject.transform.FindChild("buttonClose").gameObject.GetComponent<Button>();
        // Index order matters: GetIdPrize returns indices into this array and InitInfo lays the
        // icons out in this order, so index 0 is the jackpot.
        boostersList = new Booster[] { BoosterJackpot.instance, BoosterFanVertical.instance, BoosterSweetTeeth.instance, BoosterBomb.instance,
            BoosterSwap.instance, BoosterSpecial.instance, BoosterLolipop.instance, BoosterFanHorizontal.instance };
        // The result block and the claim button stay hidden until the wheel stops.
        winBlock.gameObject.SetActive(false);

        buttonStop.onClick.AddListener(StopWheel);
        buttonClaim.onClick.AddListener(ClaimPrize);
        buttonClaim.gameObject.SetActive(false);
        buttonAds.onClick.AddListener(ClickAds);
        // Hides the ads button when the payment state changes.
        GameEvents.ChangePay += DisableFreeAds;   

        base.Awake();
        GameEvents.OnLocanizationChanged += UpdateLocalization;
        UpdateLocalization();
    }

    private void StopWheel()
    {
        SoundCollection.PlaySound("sound_click_button");
        stopping = true;
        stoppingStarted = false;
        stoppingEnded = false;
        boosterIdStopOn = GetIdPrize();
        // Removing the listeners makes the stop button one-shot, and the desaturated image shows
        // that.
        buttonStop.onClick.RemoveAllListeners();
        DisplayUtils.DesaturateImage(buttonStop.GetComponent<Image>());
    }

    private int GetIdPrize()
    {
        // With a value in 1..100 the bands are: 1 for index 0; 2-6, 7-11 and 12-16 for indices 1
        // to 3; 17-31 for 4; 32-51 for 5; 52-75 for 6; 76-100 for 7. The jackpot thus has a 1%
        // chance and index 7 has 25%. The trailing return covers anything above 100.
        int rnd = NovaRandom.Instance.Num(1, 100);
        if (rnd <= 1)
        {
            return 0;
        }
        else if (rnd <= 6)
        {
            return 1;
        }
        else if (rnd <= 11)
        {
            return 2;
        }
        else if (rnd <= 16)
        {
            return 3;
        }
        else if (rnd <= 31)
        {
            return 4;
        }
        else if (rnd <= 51)
        {
            return 5;
        }
        else if (rnd <= 75)
        {
            return 6;
        }
        else if (rnd <= 100)
        {
            return 7;
        }
        return 7;
    }

    private void ClickAds()
    {
        EventAnalysis.videoAdsManager.ShowRewardVideo("wheel_spin", 1, Reward, FreeEditionConfig.SHOW_PROGRESS - 0.1f);
    }

    private void Reward()
    {
        // Logs the reward, hides the ads button and updates the reward session count.
        EventAnalysis.RewardSendEvent(EventAnalysis.videoAdsManager.currentAds.ToString(), "wheel_spin", Main.user.GetCurrentLevelInHistory.ToString());
        DisableFreeAds();
        EventAnalysis.videoAdsManager.UpdateRewardSessionCount();
    }

    private void ActiveFreeAds()
    {
        buttonAds.gameObject.SetActive(true);

    }

    private void DisableFreeAds()
    {
        buttonAds.gameObject.SetActive(false);
    }

    void Update()
    {
        // Reapplies the world rotations of each spawned sector and its icon every frame, before
        // the wheel is turned.
        foreach (Transform t in sectors.transform)
        {
            t.transform.FindChild("icon").GetComponent<Image>().rectTransform.rotation = sectors.rectTransform.rotation;
            t.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, 0);
        }

        // 360 / Length is integer division: with 8 boosters each sector is 45 degrees, so prize 2
        // gives 45 * 2 + 67.5 = 157.5.
        float angle = 360 / boostersList.Length * boosterIdStopOn + 67.5f;
        float delta = sectors.rectTransform.rotation.eulerAngles.z;
        // Snaps the wheel to the prize angle once, on the first frame after StopWheel, so braking
        // always starts from the same angle for a given prize.
        if (!stoppingStarted && stopping)
        {
            stoppingStarted = true;
            sectors.rectTransform.rotation = Quaternion.Euler(0, 0, angle);
        }

        // Subtracting turns the wheel clockwise; this still runs after the speed reaches zero,
        // when it adds nothing.
        sectors.rectTransform.rotation = Quaternion.Euler(0, 0, sectors.rectTransform.rotation.eulerAngles.z - rotationSpeed * Time.deltaTime);
        if (stoppingStarted)
        {
            // Starting at 360, the speed falls by 90.6 per second and reaches 0 after about 3.97
            // seconds, turning about 360²/(2·90.6) ≈ 715 degrees more; the clamp keeps it from
            // going negative.
            rotationSpeed = Mathf.Clamp(rotationSpeed - Time.deltaTime * breakSpeed, 0, int.MaxValue);
        }

        // Exact zero is reached through the clamp, and the result UI is then shown.
        if (rotationSpeed == 0 && !stoppingEnded && stoppingStarted)
        {
            winBlock.gameObject.SetActive(true);
            boostersList[boosterIdStopOn].SetIcon(bubbleMiddle.transform.FindChild("icon").GetComponent<Image>());
            textFieldBoosterName.text = boostersList[boosterIdStopOn].title;
            buttonStop.gameObject.SetActive(false);
            buttonClaim.gameObject.SetActive(true);
        }
    }

    private void ClaimPrize()
    {
        SoundCollection.PlaySound("sound_click_button");
        Booster boost = boostersList[boosterIdStopOn];

        EventAnalysis.Events("Fortune", "level", Main.user.GetCurrentLevelInHistory.ToString(), "reason", "reward", "award", boost.type.ToString(), "price", "0");

        // The jackpot is activated at once; every other booster gains one use.
        if (boost is BoosterJackpot)
        {
            boost.activate();
        }
        else
        {
            boost.count++;
        }
        // Lets the base OnHide destroy this dialog when it is hidden.
        destroyable = true;
        
        ActiveFreeAds();

        GameEvents.OnDailyBonusClaimed();

        DialogManager.HideDialog(this);
    }

    internal void InitInfo()
    {
        SoundCollection.PlaySound("sound_click_button");
        EventAnalysis.Events("PP_Fortune_Show", "level", Main.user.GetCurrentLevelInHistory.ToString(), "reason", "reward");

        // Each call instantiates a new set of icons under sectors.
        for (int i = 0; i < boostersList.Length; i++)
        {
            GameObject booster = Instantiate(boosterPrefab);
            booster.transform.SetParent(sectors.transform);
            RectTransform bRect = booster.GetComponent<RectTransform>();

            // Sector i sits at 22.5 minus 45·i degrees on a radius of 120: index 0 lands at about
            // (110.9, 45.9) and index 1 at about (110.9, -45.9).
            float angle = (-(360 / boostersList.Length * i) + 22.5f) * Mathf.Deg2Rad;
            bRect.localPosition = new Vector3(120 * Mathf.Cos(angle), 120 * Mathf.Sin(angle), 0);
            bRect.localScale = new Vector3(1, 1, 1);
            boostersList[i].SetIcon(booster.transform.FindChild("icon").GetComponent<Image>());
        }
        DialogManager.ShowDialog(this);
    }

    public void UpdateLocalization()
    {
        textFieldTitle.text = Localization.t("dailyBonus_title");
        textFieldHint.text = Localization.t("dailyBonus_hint");
        textFieldStop.text = Localization.t("button_stop_wheel");
        textFieldClaim.text = Localization.t("button_claim");
        tf_Ads.text = Localization.t("free_module_watch");
    }

    public override void DestroyDialog()
    {
        GameEvents.OnLocanizationChanged -= UpdateLocalization;
        // Detaches both static events and clears _instance, so the next Instance access builds a
        // fresh wheel.
        GameEvents.ChangePay -= DisableFreeAds;
        _instance = null;
        base.DestroyDialog();
    }
}
