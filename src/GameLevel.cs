/*
 * Holds static state for the level being played (its LevelInfo, remaining moves, time and stars),
 * which Initialize loads and UpdateCurrentLevelData refreshes. Each finished user move lowers
 * moves by one, and every assignment to moves raises OnMovesChanged, so GameEvents.Initialize has
 * to run first.
 */
using System;
using UnityEngine;

internal class GameLevel
{
    private static Int32 _moves = 0;

    public static int movesIsDone { get; set; }

    public static LevelInfo current = null;

    public static void Initialize(Int32 id)
    {
        current = LevelsData.getLevel(id);

        // Removing before adding keeps at most one copy of this handler across repeated calls.
        GameEvents.OnUserMoveFinished -= OnMoveEndHandler;
        GameEvents.OnUserMoveFinished += OnMoveEndHandler;

        moves = current.movesCount;
        
        time = current.timeCount;
        stars = 0;
    }

    /// <summary>
    /// Assigns moves twice, so OnMovesChanged fires twice per move. From 1, the first assignment
    /// reaches 0 and raises ZeroMoveCount. From 0, the count briefly becomes -1, which raises
    /// nothing extra because the old value is not positive, and the clamp then restores 0.
    /// </summary>
    public static void OnMoveEndHandler()
    {
        moves--;
        moves = Mathf.Clamp(moves, 0, Int32.MaxValue);
    }

    public static Int32 moves
    {
        get { return _moves; }
        set
        {
            // Only a change from a positive count to exactly zero raises ZeroMoveCount. It fires
            // before _moves is updated, so its handlers still read the old count.
            if (_moves > 0 && value == 0 && GameEvents.ZeroMoveCount != null)
            {
                GameEvents.ZeroMoveCount();
            }

            _moves = value;
            GameEvents.OnMovesChanged();
        }
    }

    public static Int32 time;

    public static Int32 stars { get; set; }

    internal static int GetStarsCount(long scores, LevelInfo level = null)
    {
        if (level == null)
        {
            level = current;
        }

        if (level == null)
        {
            return 1;
        }

        // Walks the thresholds from highest to lowest and returns the first index met plus one;
        // index 0 is never compared, so 1 is the floor, as it is with no level or no thresholds.
        // With thresholds [0, 100, 200], a score of 150 fails 200, meets 100 at index 1 and gives
        // 2 stars.
        for (int index = level.scoresStars.Count - 1; index > 0; index--)
        {
            int count = level.scoresStars[index];

            if (scores >= count)
            {
                return index + 1;
            }
        }

        return 1;
    }

    public static void UpdateCurrentLevelData(com.nova.core.gameEngine.events.field.CreateFieldData createField)
    {
        if(current != null)
        {
            LevelInfo level = LevelsData.getLevel(createField);
            current.movesCount = level.movesCount;
            moves = current.movesCount;
            time = current.timeCount;

        }
    }

    /// <summary>
    /// Counts, from each edge inward, the run of columns whose checked cells all have isWhole set,
    /// capped at half the width, and returns the left run minus the right run. Column x feeds the
    /// left count and its mirror Width-1-x feeds the right count. On width 8, with columns 0 and 1
    /// whole, column 2 not, column 7 whole and column 6 not, the result is 2 - 1 = 1.
    /// </summary>
    internal static int GetOffset()
    {
        int RemovedColumnCountFromLeft = 0;
        int RemovedColumnCountFromRight = 0;

        bool NewLeft = false;
        bool NewRight = false;


        for (var x = 0; x < NovaDllData.data.field.Width; x++)
        {
            var isLeftColumnRemoved = true;
            var isRightColumnRemoved = true;

            for (var y = 0; y < NovaDllData.data.field.Height; y++)
            {
                var height = GameCell.GetCell(x, y);

                if (height == null)
                {
                    continue;
                }

                if (!height.isWhole)
                {
                    isRightColumnRemoved = false;
                }

                height = GameCell.GetCell(NovaDllData.data.field.Width - 1 - x, y);

                if (height != null && !height.isWhole)
                {
                    isLeftColumnRemoved = false;
                }
            }

            if (!NewLeft)
            {
                if (isLeftColumnRemoved)
                {
                    if (x < NovaDllData.data.field.Width / 2f)
                    {
                        RemovedColumnCountFromRight++;
                    }
                    
                }
                else
                {
                    NewLeft = true;
                }
            }

            if (!NewRight)
            {
                if (isRightColumnRemoved)
                {
                    if (x < NovaDllData.data.field.Width/2f)
                    {
                        RemovedColumnCountFromLeft++;
                    }
                }
                else
                {
                    NewRight = true;
                }
            }
        }

        return RemovedColumnCountFromLeft - RemovedColumnCountFromRight;
    }
}
