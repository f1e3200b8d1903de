/*
 * Defines the pre-level color-bomb booster as a singleton, unlocked at level 17. Activation spends
 * a charge, logs the spend and asks the core engine to insert a comboLine5 booster, which leaves
 * the effect to the engine.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BoosterBomb : Booster
{
    private static BoosterBomb _instance = new BoosterBomb();

    public static BoosterBomb instance { get { return BoosterBomb._instance; } }

    public BoosterBomb()
    {
        if (BoosterBomb._instance != null) {
            throw new Exception("cant create another instance");
        }

        this.icon = GameConfig.BOOSTER_ICON_COLOR_BOMB;
        this.levelNeed = 17;
        this.id = ITEM_COLOR_BOMB;
        this.type = Booster.Type.COLOR_BOMB;
        this.chooseOnLevelStart = true;

        this.title = Localization.t("booster_title_" + this.id);
        this.hintText = Localization.t("hint_12");
        GameEvents.OnLocanizationChanged += this.UpdateLocalization;
        this.UpdateLocalization();

        this.disabledOnLevels = new List<TaskManager.Type>();
    }

    public void UpdateLocalization()
    {
        this.hintText = Localization.t("hint_12");
    }

    public override void activate()
    {
        base.count--;
        // Refreshes the bound icons after the decrement, which the count setter has already saved.
        base.UpdateCount();
        base.activate();

        com.nova.core.gameEngine.externalInteraction.InsertBooster insertBooster =
            new com.nova.core.gameEngine.externalInteraction.InsertBooster("comboLine5");
        com.nova.core.CoreEngineFrontController.ExternalInteraction(insertBooster);
    }

    /// <summary>
    /// Turns the first simple ball created into a bomb, then unsubscribes itself so only one ball
    /// changes; other ball types leave it subscribed.
    /// </summary>
    void ChangeBubble(Ball ball)
    {
        if (ball.type == Ball.Type.SIMPLE) {
            ball = ball.ChangeType(Ball.Type.BOMB);
            GameEvents.OnBallCreated -= this.ChangeBubble;
        }
    }
}
