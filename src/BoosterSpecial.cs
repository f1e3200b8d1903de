/*
 * A singleton booster that, when used, spends one charge and asks the core engine to insert the
 * "comboL" and then the "combo4Vertical" combos through the external-interaction entry point. It
 * uses the same hint key as the L plus T booster and refreshes it on language change. ChangeBubble
 * acts on ball creation only while it is subscribed to OnBallCreated.
 */
using System;
using System.Collections.Generic;
using com.nova.core;
using com.nova.core.gameEngine.externalInteraction;
using UnityEngine;

public class BoosterSpecial : Booster
{
    public BoosterSpecial()
    {
        if (_instance != null)
        {
            throw new System.Exception("cant create another instance");
        }

        icon = GameConfig.BOOSTER_ICON_SPECIAL;
        levelNeed = 12;
        id = ITEM_SPECIAL;
        type = Booster.Type.SPECIAL;
        chooseOnLevelStart = true;
        title = Localization.t("booster_title_" + id);
        hintText = Localization.t("hint_11");
        GameEvents.OnLocanizationChanged += UpdateLocalization;
        UpdateLocalization();
        disabledOnLevels = new List<TaskManager.Type>();
    }

    private static BoosterSpecial _instance = new BoosterSpecial();
    public static BoosterSpecial instance
    {
        get
        {
            return _instance;
        }
    }

    public void UpdateLocalization()
    {
        hintText = Localization.t("hint_11");
    }

    public override void activate()
    {
        // The charge is spent and the count shown before base.activate and before either combo is
        // requested.
        count--;
        UpdateCount();
        base.activate();
        var pluginBoost = new InsertBooster("comboL");
        CoreEngineFrontController.ExternalInteraction(pluginBoost);

        pluginBoost = new InsertBooster("combo4Vertical");
        CoreEngineFrontController.ExternalInteraction(pluginBoost);
    }

    /// <summary>
    /// Only a plain (SIMPLE) ball is changed, into a BOMB, with the flag set at 50% odds. The handler
    /// unsubscribes itself after that, so at most one ball changes per subscription.
    /// </summary>
    void ChangeBubble(Ball ball)
    {
        if (ball.type == Ball.Type.SIMPLE)
        {
            // The flag passed to ChangeType is true when the drawn value is below 0.5.
            ball = ball.ChangeType(Ball.Type.BOMB, (UnityEngine.Random.Range(0f, 1f) < 0.5f));//50 percent
            GameEvents.OnBallCreated -= ChangeBubble;
        }
    }
}
