/*
 * A singleton booster that lets the player make one free swap. activate toggles: the first call
 * shows the active UI on both items, sets the static activated flag and subscribes to selection,
 * swap start and swap-animation end; a second call while active restores the UI and unsubscribes.
 * Each selection turns on the field's cheatSwap flag. When a swap starts, the charge is spent, the
 * UI restored and a swap animation created, and Update keeps that animation on the selected object
 * every frame. When the swap animation ends, OnFinishedSwapped removes every handler, clears the
 * flags and destroys the animation.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BoosterSwap : Booster
{
    public BoosterSwap()
    {
        if (_instance != null)
        {
            throw new System.Exception("cant create another instance");
        }

        icon = GameConfig.BOOSTER_ICON_FREE_MOVE;
        levelNeed = 9;
        id = ITEM_FREE_MOVE;
        type = Booster.Type.SWAP;
        chooseOnLevelStart = false;
        title = Localization.t("booster_title_" + id);
        hintText = Localization.t("hint_21");
        GameEvents.OnLocanizationChanged += UpdateLocalization;
        UpdateLocalization();
        disabledOnLevels = new List<TaskManager.Type>();
    }

    /// <summary>
    /// Static, so it can be read without the instance; it is set and cleared together with
    /// isActivated.
    /// </summary>
    public static bool activated = false;
    private static BoosterSwap _instance = new BoosterSwap();
    public static BoosterSwap instance
    {
        get
        {
            return _instance;
        }
    }

    public void UpdateLocalization()
    {
        hintText = Localization.t("hint_21");
    }

    void OnFieldObjectSwapStartHandler(FieldObject selected, FieldObject target)
    {
        // Removing before adding keeps Update subscribed exactly once even if a swap starts twice.
        Framework.OnUpdate -= Update;
        Framework.OnUpdate += Update;
        // cheatSwap is turned off as soon as the swap begins, and the charge is spent here rather
        // than in activate.
        Globals.field.cheatSwap = false;
        count--;
        this.selected = selected;
        UpdateCount();

        item.bubble.enabled = true;
        item.boosterAnimation.SetActive(false);
        item.boosterIcon.enabled = true;
        item.countBox.gameObject.SetActive(true);

        item2.bubble.enabled = true;
        item2.boosterAnimation.SetActive(false);
        item2.boosterIcon.enabled = true;
        item2.countBox.gameObject.SetActive(true);

        anim = CustomAnimation.Create
            (
                selected.x,
                selected.y,
                CustomAnimation.DestroyType.None,
                GameConfig.BOOSTER_SWAP_ANIMATION
            );
        float overOthetFieldObject = -8;
        anim.transform.position = new Vector3(
            anim.transform.position.x,
            anim.position.y,
            overOthetFieldObject);

        SelectionBall.remove();
        MainGame.Instance.SetBoosterInfo(false, String.Empty);
    }

    void Update()
    {
        if (anim != null)
        {
            // Copies the selected object's position every frame so the animation follows it while
            // it moves during the swap.
            anim.x = selected.x;
            anim.y = selected.y;
        }
    }

    void OnFinishedSwapped()
    {
        // Clears every subscription made by activate plus the Update hook, so the next activation
        // starts fresh.
        Globals.field.cheatSwap = false;
        GameEvents.OnFieldObjectSelected -= OnFieldObjectSelectedHandler;
        GameEvents.OnBallSwapStart -= OnFieldObjectSwapStartHandler;
        GameEvents.OnFinishBallsSwapAnimation -= OnFinishedSwapped;
        Framework.OnUpdate -= Update;
        activated = false;
        isActivated = false;
        activatedOne = false;
        base.activate();
        MainGame.Instance.UnsetActivatedBooster(this);
        // anim is created in OnFieldObjectSwapStartHandler, so that handler must have run first.
        anim.Destroy();
    }

    public override void activate()
    {
        if (!activatedOne)
        {
            MainGame.Instance.SetBoosterInfo(true, Localization.t("booster_use_" + id));
            SoundControl.playSound("sound_booster_click");
            item.bubble.enabled = false;
            item.boosterAnimation.SetActive(true);
            item.boosterIcon.enabled = false;
            item.countBox.gameObject.SetActive(false);

            item2.bubble.enabled = false;
            item2.boosterAnimation.SetActive(true);
            item2.boosterIcon.enabled = false;
            item2.countBox.gameObject.SetActive(false);

            activatedOne = true;
            activated = true;
            GameEvents.OnFieldObjectSelected += OnFieldObjectSelectedHandler;
            GameEvents.OnBallSwapStart += OnFieldObjectSwapStartHandler;
            GameEvents.OnFinishBallsSwapAnimation += OnFinishedSwapped;
            // Reset to 2 on each arming; each non-null selection lowers it by one.
            swappingBallsCount = 2;
            isActivated = true;
            MainGame.Instance.SetActivatedBooster(this);
        }
        else
        {
            if (isActivated)
            {
                // Cancelling also turns cheatSwap off, since a selection may already have turned
                // it on.
                Globals.field.cheatSwap = false;
                MainGame.Instance.SetBoosterInfo(false, String.Empty);
                item.bubble.enabled = true;
                item.boosterAnimation.SetActive(false);
                item.boosterIcon.enabled = true;
                item.countBox.gameObject.SetActive(true);

                item2.bubble.enabled = true;
                item2.boosterAnimation.SetActive(false);
                item2.boosterIcon.enabled = true;
                item2.countBox.gameObject.SetActive(true);

                activatedOne = false;
                activated = false;
                GameEvents.OnBallSwapStart -= OnFieldObjectSwapStartHandler;
                GameEvents.OnFinishBallsSwapAnimation -= OnFinishedSwapped;
                GameEvents.OnFieldObjectSelected -= OnFieldObjectSelectedHandler;
                isActivated = false;
                MainGame.Instance.UnsetActivatedBooster(this);
            }
        }
    }

    void OnFieldObjectSelectedHandler(FieldObject obj)
    {
        if (obj == null)
            return;
        // Each non-null selection turns cheatSwap on and counts swappingBallsCount down.
        Globals.field.cheatSwap = true;
        swappingBallsCount--; 
    }

    bool isActivated = false;
    public GameObject selectionClip;
    public GameObject animation;
    CustomAnimation anim;
    FieldObject selected;
    public int swappingBallsCount = 2;
}
