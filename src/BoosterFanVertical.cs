/*
 * A singleton fan booster driven by a picked field object. A selection becomes a BoosterVertical
 * request built from the object's x position and is handed to the engine manager; FinishActivation
 * runs only when the manager accepts it. Execute then plays the fan: it creates the animation at
 * the picked cell and moves it to the bottom screen edge. It runs the inherited Move coroutine
 * upward over the destroyed cells and waits while the move flag stays set. Only after that does it
 * play the full destruction.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using com.nova.core.gameEngine.boosters.concrete;
using com.nova.core;

public class BoosterFanVertical : BoosterFan
{
    public BoosterFanVertical()
    {
        if (_instance != null)
        {
            throw new System.Exception("cant create another instance");
        }

        icon = GameConfig.BOOSTER_ICON_LOLIPOP;
        levelNeed = 39;
        id = ITEM_FAN_VERTICAL;
        type = Booster.Type.FAN_VERTICAL;
        chooseOnLevelStart = false;
        title = Localization.t("booster_title_" + id);
        hintText = Localization.t("hint_29");
        GameEvents.OnLocanizationChanged += UpdateLocalization;
        UpdateLocalization();
        disabledOnLevels = new List<TaskManager.Type>();
    }

    private static BoosterFanVertical _instance = new BoosterFanVertical();
    public static BoosterFanVertical instance
    {
        get
        {
            return _instance;
        }
    }

    public void UpdateLocalization()
    {
        hintText = Localization.t("hint_29");
    }

    protected override void OnFieldObjectSelectedHandler(FieldObject sender)
    {
        if (sender == null)
            return;
        // Stored before the request because Execute reads sender.x and sender.y to place the fan.
        this.sender = sender;
        BoosterVertical pluginBoost = new BoosterVertical((int)sender.position.x);
        GameUseBoost.currentBoost = this;
        bool res = IncludeDll.instance.novaManager.UseBooster(pluginBoost);
        // Only an accepted request finishes the activation; a rejected one returns with nothing
        // else changed here.
        if (res == true)
        {
            FinishActivation(sender);
        }
    }

    public override IEnumerator Execute(NovaBooster novaBooster, MonoBehaviour coroutine = null)
    {
        // Both arguments are needed: the booster data supplies the destroyed cells and the
        // behaviour runs the coroutines.
        if (novaBooster == null || coroutine == null)
            yield break;
        InitField(novaBooster, coroutine);
        var animation = CreateFan(GameConfig.BOOSTER_FAN_VERTICAL, sender.x, sender.y);
        animation.transform.position = GetStartPosition(animation);

        // The flag is raised before Move starts, and the loop below yields one frame at a time
        // until it drops, so the final destruction plays only after the fan's run.
        move = true;
        List<GameCell> gameCells = ClientTypeGameField.GameObjectDestructionsToGameCells(novaBooster.useBoost.GameObjectDestruction);
        coroutine.StartCoroutine(Move(animation, Vector2.up, gameCells, CallBackMoveEnd, CallBackDestroyCell));
        while (move)
        {
            yield return null;
        }

        yield return coroutine.StartCoroutine(GameDestruction.Execute(novaBooster.destructionAll, coroutine));
    }

    protected override Vector3 GetStartPosition(CustomAnimation animation)
    {
        if (animation == null)
            return Vector3.zero;

        var cam = UnityEngine.Camera.main;
        Vector3 position = cam.WorldToScreenPoint(animation.transform.position);
        // Keeps the animation's screen x but puts screen y at 0, the bottom edge, at near-clip
        // depth; e.g. an animation at screen (300, 420) starts from (300, 0).
        Vector3 position2 = new Vector3(position.x, 0, cam.nearClipPlane);
        Vector3 start = cam.ScreenToWorldPoint(position2);
        // The converted point lies on the near plane, so the animation's own z is restored to keep
        // its depth before the offset is added.
        start.z = animation.transform.position.z;
        start += animation.offsetAnimationPosition;
        return start;
    }
}
