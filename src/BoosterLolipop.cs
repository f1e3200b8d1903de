/*
 * A singleton booster that destroys the one field object the player picks. activate works as a
 * toggle. The first call shows the active state on both UI items and subscribes to field-object
 * selection. A second call while active restores the UI and unsubscribes without spending a
 * charge. A picked object becomes a BoosterDestroyPoint request at its position; if the engine
 * manager accepts it, FinishActivation spends one charge, restores the UI and plays the spoon
 * sound. Execute then plays the lolipop animation over the picked cell, waits for its length and
 * runs the destruction.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using com.nova.core.gameEngine.boosters.concrete;

using com.nova.core;
using com.nova.core.utils;

public class BoosterLolipop : Booster
{
    public BoosterLolipop()
    {
        if (_instance != null)
        {
            throw new System.Exception("cant create another instance");
        }

        icon = GameConfig.BOOSTER_ICON_LOLIPOP;
        levelNeed = 4;
        id = ITEM_LOLIPOP;
        type = Booster.Type.LOLIPOP;
        chooseOnLevelStart = false;
        title = Localization.t("booster_title_" + id);
        hintText = Localization.t("hint_23");
        GameEvents.OnLocanizationChanged += UpdateLocalization;
        UpdateLocalization();
        disabledOnLevels = new List<TaskManager.Type>();
    }

    private static BoosterLolipop _instance = new BoosterLolipop();
    public static BoosterLolipop instance
    {
        get
        {
            return _instance;
        }
    }

    /// <summary>
    /// Runs only while activate has it subscribed; the sender is stored for Execute, which places
    /// the animation at sender.x and sender.y.
    /// </summary>
    void OnFieldObjectSelectedHandler(FieldObject sender)
    {
        if (sender == null)
            return;
        this.sender = sender;
        // Position components are truncated to int for the grid point; e.g. (3.0, 5.0) gives point
        // (3, 5).
        Point p = new Point((int)sender.position.x, (int)sender.position.y);
        BoosterDestroyPoint boosterPoint = new BoosterDestroyPoint(p);
        GameUseBoost.currentBoost = this;
        bool res = IncludeDll.instance.novaManager.UseBooster(boosterPoint);
        if (res == true)
        {
            FinishActivation(sender);
        }
    }

    /// <summary>
    /// Unsubscribing first means a later selection cannot start a second request for the same
    /// charge.
    /// </summary>
    void FinishActivation(FieldObject sender)
    {
        GameEvents.OnFieldObjectSelected -= OnFieldObjectSelectedHandler;
        isActivated = false;
        count--;
        UpdateCount();
        item.bubble.enabled = true;
        item.boosterAnimation.SetActive(false);
        item.boosterIcon.enabled = true;
        item.countBox.gameObject.SetActive(true);

        item2.bubble.enabled = true;
        item2.boosterAnimation.SetActive(false);
        item2.boosterIcon.enabled = true;
        item2.countBox.gameObject.SetActive(true);
        SelectionBall.remove();
        activatedOne = false;
        base.activate();
        MainGame.Instance.UnsetActivatedBooster(this);
        MainGame.Instance.SetBoosterInfo(false, String.Empty);
        SoundControl.playSound("sound_booster_spoon");
    }

    public override IEnumerator Execute(NovaBooster novaBooster, MonoBehaviour coroutine = null)
    {
        if (novaBooster == null || coroutine == null)
            yield break;
        var anim = CustomAnimation.Create(
            sender.x,
            sender.y,
            GameConfig.BOOSTER_LOLIPOP_ANIMATION);
        var position = anim.transform.position;
        // A z of -8 draws the animation in front of the other field objects.
        float overOthetFieldObject = -8;
        anim.transform.position = new Vector3(
            position.x,
            position.y,
            overOthetFieldObject);

        // The default of 0.5 seconds is used when the animation has no animator.
        float timeAnimaton = 0.5f;
        if (anim.animator != null)
        {
            // Waiting one frame lets the animator enter its state, so the reported length is that
            // of the clip being played.
            yield return new WaitForEndOfFrame();
            AnimatorStateInfo stateInfo = anim.animator.GetCurrentAnimatorStateInfo(0);
            timeAnimaton = stateInfo.length;
        }

        yield return new WaitForSeconds(timeAnimaton);

        yield return coroutine.StartCoroutine(GameDestruction.Execute(novaBooster.destructionAll, coroutine));
    }

    public void UpdateLocalization()
    {
        hintText = Localization.t("hint_23");
    }

    public override void activate()
    {
        // activatedOne marks the armed state; a second call acts as a cancel only when isActivated
        // is also set.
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
            GameEvents.OnFieldObjectSelected += OnFieldObjectSelectedHandler;
            isActivated = true;
            MainGame.Instance.SetActivatedBooster(this);
        }
        else
        {
            if (isActivated)
            {
                item.bubble.enabled = true;
                item.boosterAnimation.SetActive(false);
                item.boosterIcon.enabled = true;
                item.countBox.gameObject.SetActive(true);

                item2.bubble.enabled = true;
                item2.boosterAnimation.SetActive(false);
                item2.boosterIcon.enabled = true;
                item2.countBox.gameObject.SetActive(true);
                activatedOne = false;
                GameEvents.OnFieldObjectSelected -= OnFieldObjectSelectedHandler;
                isActivated = false;
                MainGame.Instance.UnsetActivatedBooster(this);
                MainGame.Instance.SetBoosterInfo(false, String.Empty);
            }
        }
        // Runs on every call, whether the booster was just armed or cancelled.
        Globals.field.DeselectFieldObject();
    }

    /// <summary>
    /// Set while the selection handler is subscribed; cleared both by cancelling and by
    /// FinishActivation.
    /// </summary>
    bool isActivated = false;
    FieldObject sender;
}
