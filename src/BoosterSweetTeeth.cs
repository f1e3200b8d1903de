/*
 * A singleton booster that, once armed, fires on any field-object selection and asks the engine
 * manager to run a BoosterShredder request, which carries no position. activate toggles the armed
 * state and the UI on both items. FinishActivation spends one charge, restores the UI and plays
 * the footprint sound once the manager accepts. Execute walks the destroyed balls in order. For
 * each one it places a foot animation, mutes effects on some cells and starts that cell's
 * destruction, with a short pause between steps. It then runs the whole destruction and turns
 * effects back on for every destroyed cell.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using com.nova.core.gameEngine.boosters.concrete;
using com.nova.core;
using com.nova.core.utils;

public class BoosterSweetTeeth : Booster
{
    public BoosterSweetTeeth()
    {
        if (_instance != null)
        {
            throw new System.Exception("cant create another instance");
        }

        icon = GameConfig.BOOSTER_ICON_SWEET_TEETH;
        levelNeed = 29;
        id = ITEM_SWEET_TEETH;
        type = Booster.Type.SWEET_TEETH;
        chooseOnLevelStart = false;
        title = Localization.t("booster_title_" + id);
        hintText = Localization.t("hint_22");
        GameEvents.OnLocanizationChanged += UpdateLocalization;
        UpdateLocalization();
        disabledOnLevels = new List<TaskManager.Type>();
    }

    private static BoosterSweetTeeth _instance = new BoosterSweetTeeth();
    public static BoosterSweetTeeth instance
    {
        get
        {
            return _instance;
        }
    }

    /// <summary>
    /// The picked object is not used; any selection while armed triggers the request.
    /// </summary>
    void OnFieldObjectSelectedHandler(FieldObject sender)
    {
        BoosterShredder pluginBoost = new BoosterShredder();
        GameUseBoost.currentBoost = this;
        bool res = IncludeDll.instance.novaManager.UseBooster(pluginBoost);
        if (res == true)
        {
            FinishActivation();
        }
    }

    public void UpdateLocalization()
    {
        hintText = Localization.t("hint_22");
    }

    public override void activate()
    {
        // The first call arms: the UI shows the active state and selection is subscribed. A later
        // call cancels only if the booster is still armed, and spends no charge.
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
        // Runs after both arming and cancelling.
        Globals.field.DeselectFieldObject();
    }

    void FinishActivation()
    {
        // Unsubscribing before the count drops keeps a further selection from starting a second
        // request.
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
        SoundControl.playSound("sound_booster_footprint");
    }

    public override IEnumerator Execute(NovaBooster novaBooster,
                                        MonoBehaviour coroutine = null)
    {

        if (novaBooster == null || coroutine == null)
            yield break;
        // A z of -8 draws the foot animations over the other field objects.
        float overOthetFieldObject = -8;
        NovaDestructInfo destruction = null;
        CustomAnimation customAnim = null;
        Vector2 indexPoint = new Vector2();
        // One pass per destroyed ball in list order; with a 0.01 s pause per step, 20 balls take
        // at least 0.2 s before the full destruction below.
        for (int i = 0; i < novaBooster.destructionAll.destructAllBall.Count; i++)
        {
            indexPoint.x = novaBooster.destructionAll.destructAllBall[i].Point.X;
            indexPoint.y = novaBooster.destructionAll.destructAllBall[i].Point.Y;
            customAnim = CreateFootAnimation(indexPoint);
            customAnim.transform.position = new Vector3(
                customAnim.transform.position.x,
                customAnim.transform.position.y,
                overOthetFieldObject);
            AnimationFilter(indexPoint);
            destruction = novaBooster.destructionAll.GetDestructionInfoForPoint(
                    novaBooster.destructionAll.destructAllBall[i].Point);
            // Points without their own destruction info still get a foot animation but no per-cell
            // destruction.
            if (destruction != null)
            {
                // Started without waiting, so the cells' destructions overlap while the loop moves
                // on.
                coroutine.StartCoroutine(GameDestruction.Execute(destruction, coroutine));
            }
            yield return new WaitForSeconds(0.01f);
        }
        // Runs after the per-cell steps; EnableEffects then restores playEffect on each destroyed
        // cell that AnimationFilter may have muted.
        yield return coroutine.StartCoroutine(GameDestruction.Execute(novaBooster.destructionAll, coroutine));
        EnableEffects(novaBooster.destructionAll);
    }

    private void AnimationFilter(Vector2 index)
    {
        GameCell cell = null;
        cell = GameCell.GetCell(index);
        // Mutes effects when x or y is even, so only cells with both coordinates odd keep them;
        // e.g. (3, 5) keeps its effects, while (2, 5) and (3, 4) lose them.
        if (index.x % 2 == 0f || index.y % 2 == 0f)
        {
            if (cell.ball != null)
            {
                cell.ball.playEffect = false;
            }
            if (cell.blocker != null)
            {
                cell.blocker.playEffect = false;
            }
            if (cell.glass != null)
            {
                cell.glass.playEffect = false;
            }
        }
    }

    private void EnableEffects(NovaDestructInfo destructionInfo)
    {
        GameCell gameCell = null;
        for (int j = 0; j < destructionInfo.destructAllBall.Count; j++)
        {
            gameCell = ClientTypeGameField.GameObjectPositionToCell(destructionInfo.destructAllBall[j]);
            // Positions that resolve to no cell are skipped.
            if (gameCell == null)

                continue;
            if (gameCell.ball != null)
            {
                gameCell.ball.playEffect = true;
            }
            if (gameCell.glass != null)
            {
                gameCell.glass.playEffect = true;
            }
            if (gameCell.blocker != null)
            {
                gameCell.blocker.playEffect = true;
            }
        }
    }

    public CustomAnimation CreateFootAnimation(Vector2 pos)
    {
        var anim = CustomAnimation.Create(
             pos.x * GameConfig.CELL_SIZE_X,
             pos.y * GameConfig.CELL_SIZE_Y,
             0.5f,
             GameConfig.BOOSTER_TEETH_ANIM);

        // Applied to every foot animation before the caller sets its depth.
        anim.rotation = -90;
        return anim;
    }

    bool isActivated = false;
}
