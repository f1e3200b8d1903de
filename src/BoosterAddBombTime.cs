/*
 * Defines the in-game add-bomb-time booster as a singleton, unlocked at level 97. Activation
 * spends one charge and raises GameEvents.AddTimeBombMovies, and the base AllowedOnLevel hides the
 * booster on levels whose time bombs have zero explosion turns.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BoosterAddBombTime : Booster
{
    private static BoosterAddBombTime _instance = new BoosterAddBombTime();

    public static BoosterAddBombTime instance { get { return BoosterAddBombTime._instance; } }

    public bool fromLevelFailed = false;

    public bool ignoreInputBlocked = false;

    public BoosterAddBombTime()
    {
        if (BoosterAddBombTime._instance != null)
        {
            throw new Exception("cant create another instance");
        }
        this.icon = GameConfig.BOOSTER_ICON_ADD_BOMB_TIME;
        levelNeed = 97; 
        this.id = ITEM_ADD_BOMB_TIME;
        this.type = Booster.Type.ADD_BOMB_TIME;
        this.chooseOnLevelStart = false;

        this.type = Booster.Type.ADD_BOMB_TIME;
        title = Localization.t("booster_title_" + this.id);
        hintText = Localization.t("hint_28");
        GameEvents.OnLocanizationChanged += this.UpdateLocalization;
        this.UpdateLocalization();

        this.disabledOnLevels = new List<TaskManager.Type>();
    }

    public void UpdateLocalization()
    {
        hintText = Localization.t("hint_28");
    }

    public override void activate()
    {
        // With no charges left the call does nothing: no sound, no log and no event.
        if (this.count > 0)
        {
            Debug.Log(this + " axtivated");
            SoundCollection.PlaySound("sound_booster_click");
            base.activate();
            // The count setter saves storage, and UpdateCount then redraws the bound icons with
            // the new value.
            this.count--;
            this.UpdateCount();
            
            GameEvents.AddTimeBombMovies();
        }
    }
}
