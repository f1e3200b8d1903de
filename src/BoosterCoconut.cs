/*
 * Defines the in-game coconut booster as a singleton, unlocked at level 14 and hidden on timed
 * score, score and glass task types. It follows the jellyfish booster's steps but turns the chosen
 * ball into a coconut. That ball is a random eligible one now, or the next simple ball created if
 * the field has none.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BoosterCoconut : Booster
{
    private static BoosterCoconut _instance = new BoosterCoconut();

    public static BoosterCoconut instance { get { return BoosterCoconut._instance; } }

    public BoosterCoconut()
    {
        if (BoosterCoconut._instance != null) {
            throw new Exception("cant create another instance");
        }
        this.icon = GameConfig.BOOSTER_ICON_COCONUT;
        this.levelNeed = 14;
        this.id = ITEM_COCONUT;
        this.type = Booster.Type.COCONUT;
        this.chooseOnLevelStart = false;

        this.title = Localization.t("booster_title_" + this.id);
        this.hintText = Localization.t("hint_13");
        GameEvents.OnLocanizationChanged += this.UpdateLocalization;
        this.UpdateLocalization();

        this.disabledOnLevels = new List<TaskManager.Type>() { 
            TaskManager.Type.REACH_SCORE_TIME, TaskManager.Type.REACH_SCORE,
            TaskManager.Type.BLOW_ALL_GLASSES
        };
    }

    public void UpdateLocalization()
    {
        this.hintText = Localization.t("hint_13");
    }

    public override void activate()
    {
        base.count--;
        base.UpdateCount();
        base.activate();

        // With no eligible ball the loop below could never end, so the change is deferred to
        // OnBallCreated instead.
        if (!base.CheckField()) {
            GameEvents.OnBallCreated += this.ChangeBubble;
            return;
        }

        int i, j;
        List<Ball> answer = new List<Ball>();
        bool end = false;
        Ball ball = null;
        int cycleCount = 0;
        while (!end) {
            i = UnityEngine.Random.Range(0, GameConfig.FIELD_SIZE);
            j = UnityEngine.Random.Range(0, GameConfig.FIELD_SIZE);

            ball = GameCell.GetBall(i, j);
            // These conditions match CheckField, so any cell that test found can end the loop.
            if (ball != null && ball.type == Ball.Type.SIMPLE && !GameCell.GetCell(i, j).isBlocked && ball.GetType() != typeof(BlockerMove)) {
                ball = ball.ChangeType(Ball.Type.COCONUT);
                end = true;
            }
        }

        GameEvents.OnBoosterBombUsed(ball);
    }

    void ChangeBubble(Ball ball)
    {
        // Converts only one ball: the handler removes itself after the first simple ball and stays
        // subscribed for any other kind.
        if (ball.type == Ball.Type.SIMPLE) {
            ball = ball.ChangeType(Ball.Type.COCONUT);
            GameEvents.OnBallCreated -= this.ChangeBubble;
        }
    }
}
