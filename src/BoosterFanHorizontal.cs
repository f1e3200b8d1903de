/*
 * Defines the in-game horizontal fan booster as a singleton, unlocked at level 42 and shown with
 * the lolipop icon. Selecting a field object builds an engine BoosterHorizontal for that object's
 * row and asks the engine to use it; on success the shared fan flow spends the charge. Execute
 * then flies a fan from the right screen edge leftwards, destroying each cell it crosses, and
 * afterwards runs the full destruction.
 */
using com.nova.core;
using com.nova.core.gameEngine.boosters.concrete;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BoosterFanHorizontal : BoosterFan
{
    private static BoosterFanHorizontal _instance = new BoosterFanHorizontal();

    public static BoosterFanHorizontal instance { get { return BoosterFanHorizontal._instance; } }

    public BoosterFanHorizontal()
    {
        if (BoosterFanHorizontal._instance != null)
        {
            throw new Exception("cant create another instance");
        }

        this.icon = GameConfig.BOOSTER_ICON_LOLIPOP;
        this.levelNeed = 42;
        this.id = ITEM_FAN_HORIZONTAL;
        this.type = Booster.Type.FAN_HORIZONTAL;
        this.chooseOnLevelStart = false;

        this.title = Localization.t("booster_title_" + this.id);
        this.hintText = Localization.t("hint_30");
        GameEvents.OnLocanizationChanged += this.UpdateLocalization;
        this.UpdateLocalization();

        this.disabledOnLevels = new List<TaskManager.Type>();
    }

    public void UpdateLocalization()
    {
        hintText = Localization.t("hint_30");
    }

    protected override void OnFieldObjectSelectedHandler(FieldObject sender)
    {
        if (sender == null)
        {
            return;
        }

        this.sender = sender;

        // The row index is the selected object's y position, truncated to int.
        BoosterHorizontal boosterHorizontal =
            new BoosterHorizontal((int)sender.position.y);

        GameUseBoost.currentBoost = this;
        bool result = IncludeDll.instance.novaManager.UseBooster(boosterHorizontal);
        // If the engine refuses, the booster stays armed and waits for another selection.
        if (result)
        {
            FinishActivation(sender);
        }
    }

    public override IEnumerator Execute(NovaBooster novaBooster, MonoBehaviour coroutine = null)
    {
        if (novaBooster == null || coroutine == null)
        {
            yield break;
        }

        InitField(novaBooster, coroutine);

        // Uses the sender stored by the selection handler, so that handler must have run first.
        SpeedCustomAnimation animation = 
            CreateFan(GameConfig.BOOSTER_FAN_HORIZONTAL, sender.x, sender.y);

        animation.transform.position = GetStartPosition(animation);

        this.move = true;
        List<GameCell> gameCells = ClientTypeGameField.GameObjectDestructionsToGameCells(novaBooster.useBoost.GameObjectDestruction);
        // Direction (-1, 0) sends the fan from right to left, and CallBackMoveEnd clears move when
        // Move finishes.
        coroutine.StartCoroutine(Move(animation, -Vector2.right, gameCells, CallBackMoveEnd, CallBackDestroyCell));

        while (move)
        {
            yield return null;
        }

        yield return coroutine.StartCoroutine(GameDestruction.Execute(novaBooster.destructionAll, coroutine));
    }

    protected override Vector3 GetStartPosition(CustomAnimation animation)
    {
        if (animation == null)
        {
            return Vector3.zero;
        }

        Camera camera = Camera.main;
        Vector3 position = camera.WorldToScreenPoint(animation.transform.position);
        // Keeps the animation's screen row but moves it to the right edge: on a 1080-pixel-wide
        // camera the screen x becomes 1080.
        Vector3 screenPoint = new Vector3(camera.pixelWidth, position.y, camera.nearClipPlane);

        Vector3 point = camera.ScreenToWorldPoint(screenPoint);
        // Restores the original depth, because ScreenToWorldPoint used the near clip plane.
        point.z = animation.transform.position.z;
        point += animation.offsetAnimationPosition;

        return point;
    }
}
