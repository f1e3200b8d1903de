/*
 * Defines the pre-level jellyfish booster as a singleton, unlocked at level 8. Activation spends a
 * charge and turns one random eligible simple ball into a fish. If the field has none, it waits
 * for the next simple ball to be created and converts that one instead.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BoosterCandy : Booster
{
    private static BoosterCandy _instance = new BoosterCandy();

    public static BoosterCandy instance { get { return BoosterCandy._instance; } }

    public BoosterCandy()
    {
        if (BoosterCandy._instance != null) {
            throw new Exception("cant create another instance");
        }

        this.icon = GameConfig.BOOSTER_ICON_JELLYFISH;
        this.levelNeed = 8;
        this.id = ITEM_JELLYFISH;
        this.type = Booster.Type.JELLYFISH;
        this.chooseOnLevelStart = true;

        this.title = Localization.t("booster_title_" + this.id);
        this.hintText = Localization.t("hint_14");
        GameEvents.OnLocanizationChanged += this.UpdateLocalization;
        this.UpdateLocalization();

        this.disabledOnLevels = new List<TaskManager.Type>() { TaskManager.Type.COLLECT_ITEMS, TaskManager.Type.REACH_SCORE, TaskManager.Type.REACH_SCORE_TIME };
    }

    public void UpdateLocalization()
    {
        this.hintText = Localization.t("hint_14");
    }

    public override void activate()
    {
        base.count--;
        base.UpdateCount();
        base.activate();
        
        // When CheckField returns true, at least one eligible cell exists, and that is what lets
        // the random search below end.
        if (!base.CheckField()) {
            GameEvents.OnBallCreated += this.ChangeBubble;
            return;
        }

        int i, j;
        List<Ball> answer = new List<Ball>();
        bool end = false;
        Ball ball = null;
        int cycleCount = 0;
        // Samples random cells until one passes the same test as CheckField; a field with a single
        // eligible cell may take many draws.
        while (!end) {
            i = UnityEngine.Random.Range(0, GameConfig.FIELD_SIZE);
            j = UnityEngine.Random.Range(0, GameConfig.FIELD_SIZE);

            ball = GameCell.GetBall(i, j);
            if (ball != null && ball.GetType() != typeof(BlockerMove) && ball.type == Ball.Type.SIMPLE && !GameCell.GetCell(i, j).isBlocked) {
                ball = ball.ChangeType(Ball.Type.FISH);
                end = true;
            }
        }

        // Reports the converted ball, which ChangeType returned.
        GameEvents.OnBoosterBombUsed(ball);
    }

    void ChangeBubble(Ball ball)
    {
        // New balls of any other type leave the handler subscribed; the first simple one is
        // converted and the handler then removes itself.
        if(ball.type == Ball.Type.SIMPLE)
        {
            ball = ball.ChangeType(Ball.Type.FISH);
            GameEvents.OnBallCreated -= this.ChangeBubble;
        }
    }
}
