/*
 * Defines the pre-level booster that grants three extra moves, created once as a singleton; its
 * activate does nothing, so neither count nor analytics change here.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Booster3ExtraMoves : Booster
{
    private static Booster3ExtraMoves _instance = new Booster3ExtraMoves();

    public static Booster3ExtraMoves instance { get { return Booster3ExtraMoves._instance; } }

    public Booster3ExtraMoves()
    {
        // The static initializer runs this constructor while _instance is still null, so only that
        // first construction passes and any later new throws.
        if (Booster3ExtraMoves._instance != null)
        {
            throw new Exception("cant create another instance");
        }
        this.icon = GameConfig.BOOSTER_ICON_EXTRA_MOVES_3;
        this.type = Booster.Type.EXTRA_MOVES_3;
        this.id = ITEM_3_EXTRA_MOVES;

        this.chooseOnLevelStart = true;

        title = Localization.t("booster_title_" + this.id);
        hintText = Localization.t("hint_27");
        GameEvents.OnLocanizationChanged += this.UpdateLocalization;
        this.UpdateLocalization();

        this.disabledOnLevels = new List<TaskManager.Type>() { TaskManager.Type.REACH_SCORE_TIME };
    }

    public void UpdateLocalization()
    {
        hintText = Localization.t("hint_27");
    }

    public override void activate()
    {

    }
}
