/*
 * Defines the in-game extra-moves booster as a singleton, unlocked at level 7 and hidden on timed
 * score levels. Activating it adds moves through the game engine and spends a charge. It then
 * plays one add-moves animation per granted move by listening for the end of each animation.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BoosterAddMoves : Booster
{
    private static BoosterAddMoves _instance = new BoosterAddMoves();

    public static BoosterAddMoves instance { get { return BoosterAddMoves._instance; } }

    public int animationCyclesPlayed = 0;

    public bool fromLevelFailed = false;

    public bool ignoreInputBlocked = false;

    public BoosterAddMoves()
    {
        if (BoosterAddMoves._instance != null)
        {
            throw new Exception("cant create another instance");
        }
        this.levelNeed = 7;
        this.id = ITEM_EXTRA_MOVES;
        this.type = Booster.Type.EXTRA_MOVES;
        this.chooseOnLevelStart = false;
        this.icon = GameConfig.BOOSTER_ICON_EXTRA_MOVES;

        title = Localization.t("booster_title_" + this.id);
        hintText = Localization.t("hint_20");
        GameEvents.OnLocanizationChanged += this.UpdateLocalization;
        this.UpdateLocalization();

        GameEvents.OnMovesAnimationEnd += this.AddMovesAnimationStart;

        this.disabledOnLevels = new List<TaskManager.Type>() { TaskManager.Type.REACH_SCORE_TIME };
    }

    public void UpdateLocalization()
    {
        hintText = Localization.t("hint_20");
    }

    public override void activate()
    {
        // The default grant is 5 moves of kind 0.
        this.activate(5, 0);
    }

    public void activate(int counts, int type)
    {
        SoundCollection.PlaySound("sound_booster_click");
        instance.ignoreInputBlocked = false;
        base.activate();

        if (this.count > 0)
        {
            IncludeDll.instance.novaManager.AddMove(counts, type);
            this.count--;
            this.UpdateCount();
            // Counts the animations still owed, one per added move.
            this.animationCyclesPlayed = counts;

            GameEvents.OnUsedAddMoves();

            // Starts the first animation directly; the later ones start from OnMovesAnimationEnd.
            AddMovesAnimationStart();

            fromLevelFailed = false;
        }
    }

    /// <summary>
    /// Plays while cycles remain and counts down: with 5 cycles this fires five times, and the next
    /// call after that only clamps the counter back to 0.
    /// </summary>
    private void AddMovesAnimationStart()
    {
        if (animationCyclesPlayed > 0)
        {
            GameEvents.OnAddMovesAnimationPlay();
        }

        animationCyclesPlayed--;

        //some bugfix due somewhere two Booster.activate()
        if (animationCyclesPlayed < 0)
        {
            animationCyclesPlayed = 0;
        }
    }
}
