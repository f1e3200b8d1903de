/*
 * Defines the pre-level extra-time booster as a singleton, unlocked at level 26 and hidden on
 * collect, score and glass task types. Activating it spends a charge and adds seconds to the level
 * clock.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BoosterAddTime : Booster {

    private static BoosterAddTime _instance = new BoosterAddTime();

    public static BoosterAddTime instance { get { return BoosterAddTime._instance; } }

    public BoosterAddTime()
    {
        if (BoosterAddTime._instance != null) {
            throw new Exception("cant create another instance");
        }

        this.icon = GameConfig.BOOSTER_ICON_EXTRA_TIME;
        this.levelNeed = 26;
        this.id = ITEM_EXTRA_TIME;
        this.type = Booster.Type.EXTRA_TIME;
        this.chooseOnLevelStart = true;

        this.type = Booster.Type.EXTRA_TIME;
        this.title = Localization.t("booster_title_" + this.id);
        this.hintText = Localization.t("hint_15");
        GameEvents.OnLocanizationChanged += this.UpdateLocalization;
        this.UpdateLocalization();

        this.disabledOnLevels = new List<TaskManager.Type>() { TaskManager.Type.COLLECT_ITEMS, TaskManager.Type.REACH_SCORE, TaskManager.Type.BLOW_ALL_GLASSES };
    }

    public void UpdateLocalization()
    {
        this.hintText = Localization.t("hint_15");
    }

    public override void activate()
    {
        // The default grant is 15 seconds.
        this.activate(15);
    }

    public void activate(int seconds)
    {
        if (this.count > 0) {
            base.activate();

            this.count--;
            this.UpdateCount();

            // Adds directly to the shared level time, then redraws the timer of the current timed
            // task so the new value shows.
            GameLevel.time += seconds;
            (TaskManager.currentTask as TaskReachScoreTime).UpdateTimer();
        }
    }
}
