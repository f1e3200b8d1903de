/*
 * Defines the game's boosters. Each concrete booster is a singleton subclass whose constructor
 * fills in its id, type, unlock level, icon and disabled task types, while this base class holds
 * the shared count, analytics logging and lookup helpers. Initialize gathers a fixed set of
 * instances into Booster.list, which GetUnlockedBoosters and GetBoosterByType search, so it must
 * run before either of them. Subclasses override activate and call the base version to log a spent
 * event, and they override Execute when their effect runs as a coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Booster
{
    /// <summary>
    /// Values are ordinal positions and are separate from the ITEM_ ids below: COLOR_BOMB is 4
    /// while ITEM_COLOR_BOMB is 5, so never cast one to the other.
    /// </summary>
    public enum Type
    {
        JELLYFISH = 0,
        EXTRA_MOVES_3,
        EXTRA_MOVES,
        LOLIPOP,
        COLOR_BOMB,
        COCONUT,
        SWAP,
        EXTRA_TIME,
        SPECIAL,
        SWEET_TEETH,
        ADD_BOMB_TIME,
        L_PLUS_T,
        FAN_VERTICAL,
        FAN_HORIZONTAL,
    }

    /* Lolipop */
    public const int ITEM_LOLIPOP = 1;
    /* Extra moves */
    public const int ITEM_EXTRA_MOVES = 2;
    /* Sweet teeth */
    public const int ITEM_SWEET_TEETH = 3;
    /* Jellyfish */
    public const int ITEM_JELLYFISH = 4;
    /* Color bomb */
    public const int ITEM_COLOR_BOMB = 5;
    /* Coconut */
    public const int ITEM_COCONUT = 6;
    /* Free move */
    public const int ITEM_FREE_MOVE = 7;
    /* Extra time */
    public const int ITEM_EXTRA_TIME = 8;
    /* Special */
    public const int ITEM_SPECIAL = 9;
    /* Open episode */
    public const int ITEM_OPEN_EPISODE = 10;
    /* Gift life */
    public const int ITEM_GIFT_LIFE = 11;
    /* life */
    public const int ITEM_LIFE = 12;
    /* L + T */
    public const int ITEM_L_PLUS_T = 13;
    /* Add bomb time */
    public const int ITEM_ADD_BOMB_TIME = 111;
    /* EXTRA_MOVES 3 */
    public const int ITEM_3_EXTRA_MOVES = 101;
    /* Jackpot */
    public const int ITEM_JACKPOT = 1111;
    /* FAN_VERTICAL */
    public const int ITEM_FAN_VERTICAL = 14;
    /* FAN_HORIZONTAL */
    public const int ITEM_FAN_HORIZONTAL = 15;

    static public Booster[] list = null;

    public List<TaskManager.Type> disabledOnLevels;

    public Booster.Type type;
    public int id;
    public int levelNeed;
    public GameObject icon;
    /// <summary>
    /// Up to two UI icons are bound to this booster; either may be null, and UpdateCount refreshes
    /// whichever is set.
    /// </summary>
    public BoosterIcon item;
    public BoosterIcon item2;
    public string title = "BoosterTitle";
    public string hintText = "BoosterTitle";
    /// <summary>
    /// True for boosters picked before a level starts and false for ones used during play;
    /// GetUnlockedBoosters filters on this flag.
    /// </summary>
    public bool chooseOnLevelStart;

    int _count;
    bool _unlocked;
    public bool disabled;

    static public Dictionary<TaskManager.Type, Type[]> boosters = new Dictionary<TaskManager.Type, Type[]>();

    static public Sprite[] mainTexture = null;

    /* Used to set count */
    public int count {
        get {
            return this._count;
        }

        // Every assignment writes storage at once, including the ++ and -- in subclasses.
        set {
            this._count = value;
            LocalStorage.Save();
        }
    }

    static public void Initialize()
    {
        Booster.list = new Booster[] {
            BoosterBomb.instance, BoosterSpecial.instance, BoosterLolipop.instance, BoosterSwap.instance, BoosterSweetTeeth.instance,
            Assets.Source.Game.Boosters.BoosterLplusT.instance, BoosterFanVertical.instance, BoosterFanHorizontal.instance
        };
    }
    /// <summary>
    /// Метод активации бустера
    /// </summary>
    public virtual void activate()
    {
        // Only records the spend for analytics and does not touch count; subclasses change count
        // themselves.
        EventAnalysis.Events("Boost_Spent", new string[] { "level", GameLevel.current.id.ToString(),
            "item", this.type.ToString(),
            "amount", "1", //бустеры за 1 списываются
            "reason", TaskManager.currentTask.ToString()});
    }

    public bool AllowedOnLevel(TaskManager.Type gameType)
    {
        // On level 55 every pre-level booster is refused, and on level 113 every pre-level booster
        // except the special one (id 9) is refused; in-game boosters pass this rule.
        if (GameLevel.current.id == 55
            || (GameLevel.current.id == 113
            && id != ITEM_SPECIAL)) {
            if (chooseOnLevelStart) {
                return false;
            }
        }
        
        if(GameLevel.current != null && GameLevel.current.timebombExplosionTurns == 0 
            && this.id == Booster.ITEM_ADD_BOMB_TIME)
        {
            return false;
        }

        return !this.disabledOnLevels.Contains(gameType);
    }

    internal static List<Booster> GetUnlockedBoosters(TaskManager.Type levelType, bool chooseOnLevelStart)
    {
        List<Booster> boosters = new List<Booster>();
        for (int i = 0; i < Booster.list.Length; i++)
        {
            if (Booster.list[i].chooseOnLevelStart != chooseOnLevelStart)
            {
                continue;
            }
            // A booster unlocks once levelsHistory holds at least levelNeed entries: one with
            // levelNeed 17 appears from the 17th recorded level on, while pre-level boosters skip
            // this gate.
            if (!chooseOnLevelStart && Booster.list[i].levelNeed > Main.user.levelsHistory.Count)
            {
                continue;
            }

            boosters.Add(Booster.list[i]);
        }

        if (chooseOnLevelStart)
        {
            // Orders pre-level boosters by levelNeed descending, e.g. 26 before 17 before 8;
            // List.Sort is unstable, so ties may come in any order.
            boosters.Sort(delegate(Booster b1, Booster b2)
            {
                if (b1.levelNeed > b2.levelNeed)
                {
                    return -1;
                }
                if (b1.levelNeed < b2.levelNeed)
                {
                    return 1;
                }

                return 0;
                
            });
        }

        return boosters;
    }

    internal static Booster GetBoosterByType(int itemID)
    {
        // Searches only Booster.list and returns the first booster whose id matches, or null.
        foreach (var booster in list)
        {
            if (booster.id == itemID)
                return booster;
        }
        return null;
    }

    internal virtual void UpdateCount()
    {
        if (item != null)
            item.UpdateCount();
        if (item2 != null)
            item2.UpdateCount();
    }

    protected virtual bool CheckField()
    {
        for (int i = 0; i < GameConfig.FIELD_SIZE; i++)
        {
            for (int j = 0; j < GameConfig.FIELD_SIZE; j++)
            {
                var ball = GameCell.GetBall(i, j);
                // The jellyfish and coconut boosters use this same eligibility test: a simple ball
                // that is not a BlockerMove, on an unblocked cell.
                if (ball != null && ball.type == Ball.Type.SIMPLE && !GameCell.GetCell(i, j).isBlocked && ball.GetType() != typeof(BlockerMove))
                {
                    return true;
                }
            }
        }

        return false;
    }

    internal void SetIcon(Image boosterIcon)
    {
        Image icon = this.icon.GetComponent<Image>();
        string mask = null;
        // Builds the sprite name to look for: jackpot maps to booster11, the fans map to fan_v and
        // fan_h, and any other id gives booster plus the id, e.g. id 5 gives booster5.
        switch (id)
        {
            case Booster.ITEM_JACKPOT:
                mask = "booster" + "11";
                break;
            case Booster.ITEM_FAN_VERTICAL:
                mask = "fan_v";
                break;
            case Booster.ITEM_FAN_HORIZONTAL:
                mask = "fan_h";
                break;
            default:
                mask = "booster" + id;
                break;
        }

        // The first sprite with that exact name wins; with no match the image keeps its current
        // sprite.
        for (int i = 0; i < GameConfig.BOOSTERS_ICON.Length; i++)
        {
            if (GameConfig.BOOSTERS_ICON[i].name == mask)
            {
                boosterIcon.sprite = GameConfig.BOOSTERS_ICON[i];
                return;
            }
        }
    }

    public virtual IEnumerator Execute(NovaBooster novaBooster, MonoBehaviour coroutine = null)
    {
        yield break;
    }

    public void AddBoost(int numberAdd, string reason)
    {
        this.count += numberAdd;

        int level;
        // Reports the current level id or, outside a level, the next level to play: with 12
        // entries in levelsHistory that is 13.
        if(GameLevel.current != null && GameLevel.current.id > 0)
        {
            level = GameLevel.current.id;
        } else
        {
            level = Main.user.levelsHistory.Count + 1;
        }

        EventAnalysis.Events("Boost_Get", new string[] {"item", this.type.ToString(),
            "level", level.ToString(),
            "amount", numberAdd.ToString(),
            "reason", reason});
    }

    /// <summary>
    /// Shared by all boosters: it is set while a fan booster is armed, so a second one can't be
    /// armed at the same time.
    /// </summary>
    public static bool activatedOne = false;    

    private static System.Comparison<Booster> gf;
}
