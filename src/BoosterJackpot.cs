/*
 * A singleton booster that, when activated, adds jackPotCount (3) charges to each of six other
 * boosters: lolipop, bomb, vertical fan, swap, L plus T and special. It does not lower its own
 * count or call base.activate.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Assets.Source.Game.Boosters;

public class BoosterJackpot : Booster
{
    public BoosterJackpot()
    {
        if (_instance != null)
        {
            throw new System.Exception("cant create another instance");
        }

        icon = GameConfig.BOOSTER_ICON_JACKPOT;
        levelNeed = 0;
        id = Booster.ITEM_JACKPOT;
        chooseOnLevelStart = false;
        title = Localization.t("booster_title_jackpot");
        disabledOnLevels = new List<TaskManager.Type>();
    }

    private static BoosterJackpot _instance = new BoosterJackpot();
    public static BoosterJackpot instance
    {
        get
        {
            return _instance;
        }
    }

    public override void activate()
    {
        BoosterLolipop.instance.count += jackPotCount;
        BoosterBomb.instance.count += jackPotCount;
        BoosterFanVertical.instance.count += jackPotCount;
        BoosterSwap.instance.count += jackPotCount;
        BoosterLplusT.instance.count += jackPotCount;
        BoosterSpecial.instance.count += jackPotCount;
    }

    /// <summary>
    /// Charges granted to each of the six boosters on every activation.
    /// </summary>
    private int jackPotCount = 3;
}
