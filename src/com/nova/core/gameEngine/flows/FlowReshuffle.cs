/*
 * Rearranges the main elements of a field so that some move can make a match while no match
 * already stands. Init stores the field and a clone of its starting state, and it must run before
 * Start. Start checks that a reshuffle is possible and then loops. Random swaps of
 * reshuffle-allowed cells go on until pre-combinations exist, and targeted swaps in R break any
 * ready combinations. When constructed with dispatch true, it then sends a reshuffle field event
 * holding the before and after clones.
 */
using System.Collections.Generic;

using com.nova.core.gameEngine.externalInteraction;
using com.nova.core.gameEngine.gameObjects;
using com.nova.core.gameEngine.gameObjects.properties;
using com.nova.core.gameEngine.gameObjects.properties.concrete;
using com.nova.core.gameEngine.match.swap;
using com.nova.core.debug;
using com.nova.core.utils;

namespace com.nova.core.gameEngine.flows
{
  class FlowReshuffle : com.nova.core.flow.Flow
  {
    private gameEngine.field.Field _field;
    private gameEngine.field.Field _fieldStart;
    /// <summary>
    /// Defaults to true; false lets a caller reshuffle without sending the field event.
    /// </summary>
    private bool _dispatch;

    public FlowReshuffle(bool dispatch = true)
    {
      _dispatch = dispatch;
    }

    public void Init(field.Field field)
    {
      _field = field;
      _fieldStart = _field.FieldClone;
    }

    /// <summary>
    /// Returns true after a reshuffle or at the early exit below. Returns false when no match can
    /// be made, leaving the field unchanged.
    /// </summary>
    public override bool Start()
    {
      
      GameObject go;
      for (int i = 0; i < _field.Width; ++i)
      {
        for (int j = 0; j < _field.Height; ++j)
        {
          go = _field.GetCell(i, j).GetMainElement();
          // Any main element whose Id contains "w" is given a FlowDestructionSquare. If that
          // reports layer 1, Start returns true at once without reshuffling or dispatching.
          if (go.BaseProperties.Id.IndexOf("w") != -1)
          {
            gameEngine.match.destruction.FlowDestructionSquare fds = new gameEngine.match.destruction.FlowDestructionSquare(go);
            if (fds.GetLayer == 1)
            {
              return true;
            }
          } 
        }
      }
      
      // If no colour occurs three times with at least one movable cell, or fewer than two cells can
      // move, no match can be produced, so Start returns false and leaves the field untouched.
      if (!this.IsVariants() || !IsMovableVariants())
      {
        return false;
      }

      // Each pass re-examines the whole field. No pre-combinations leads to random swaps via
      // DoSwap. Pre-combinations plus standing combinations lead R to break those combinations.
      // Pre-combinations with no combinations end the loop.
      while (true)
      {
        if (IsPreCombinations())
        {
          if (IsCombinations())
          {
            R();
          }
          else
          {
            break;
          }
        }
        else
        {
          DoSwap();
        }
      }
      
      if (_dispatch)
      {
        DispatchEvents();
      }
      return true;
    }

    /// <summary>
    /// Scans column by column and returns true the moment any colour is seen a third time; cells
    /// without a colour property are skipped. For red, red, blue, red it returns true on the fourth
    /// cell.
    /// </summary>
    public bool IsVariants()
    {
      Dictionary<string, int> colorCount = new Dictionary<string, int>();
      for (int i = 0; i < _field.Width; ++i)
      {
        for (int j = 0; j < _field.Height; ++j)
        {
          GOPColor goColor = GOPProxy.GetGOPColor(_field.GetCell(i, j).GetMainElement());

          if (goColor == null)
          {
            continue;
          }
          if (colorCount.ContainsKey(goColor.Color))
          {
            colorCount[goColor.Color]++;
            if (colorCount[goColor.Color] == 3)
            {
              return true;
            }
          }
          else
          {
            colorCount.Add(goColor.Color, 1);
          }
        }
      }
      return false;
    }

    /// <summary>
    /// Stricter than IsVariants. It counts every cell with Reshuffle set, including cells without
    /// colour, and needs at least two such cells. It also needs a colour with three or more cells,
    /// at least one of them movable.
    /// </summary>
    private bool IsMovableVariants()
    {
      Dictionary<string, int> colorCount = new Dictionary<string, int>();
      HashSet<string> movable = new HashSet<string>();
      int movableCells = 0;
      for (int i = 0; i < _field.Width; ++i)
      {
        for (int j = 0; j < _field.Height; ++j)
        {
          GameObject go = _field.GetCell(i, j).GetMainElement();
          bool canMove = go.BaseProperties.Reshuffle;
          if (canMove)
          {
            movableCells++;
          }
          GOPColor goColor = GOPProxy.GetGOPColor(go);
          if (goColor == null)
          {
            continue;
          }
          int count;
          // TryGetValue leaves count at 0 for an unseen colour, so the first occurrence stores 1.
          colorCount.TryGetValue(goColor.Color, out count);
          colorCount[goColor.Color] = count + 1;
          if (canMove)
          {
            movable.Add(goColor.Color);
          }
        }
      }
      if (movableCells < 2)
      {
        return false;
      }
      foreach (KeyValuePair<string, int> pair in colorCount)
      {
        if (pair.Value >= 3 && movable.Contains(pair.Key))
        {
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Check possible combinations without swap. Swap elements in random points
    /// until one will not get a combination
    /// </summary>
    private void R()
    {
      // Combinations are searched anew on each call, so the list reflects the field after earlier
      // swaps.
      match.flows.FlowGetCombinations fgc = new match.flows.FlowGetCombinations();
      fgc.Init(_field, false);
      fgc.Start();

      Point p1;
      Point p2;
      // For each combination, one movable cell inside it is swapped with a movable cell outside
      // it. Swap ignores a pair in which either point is null.
      for (int i = 0; i < fgc.Combinations.Count; ++i)
      {
        p1 = GetPointFromPattern(fgc.Combinations[i]);
        p2 = GetPointWithoutPattern(fgc.Combinations[i]);
        Swap(p1, p2);
      }
    }
    /// <summary>
    /// Returns a copy of the first point in the pattern whose main element allows reshuffle, or
    /// null when none does.
    /// </summary>
    private Point GetPointFromPattern(commonEngine.combinations.DetectedPattern dp)
    {
      Point p;
      GameObject go;
      for (int i = 0; i < dp.SequenceInField.Count; ++i)
      {
        p = dp.SequenceInField[i];
        go = _field.GetCell(p).GetMainElement();
        if (!go.BaseProperties.Reshuffle)
        {
          continue;
        }
        return p.ClonePoint;
      }
      return null;
    }

    /// <summary>
    /// Makes up to 20 attempts with GetPoint and returns the first result not in the pattern's
    /// sequence; after 20 misses it returns null.
    /// </summary>
    private Point GetPointWithoutPattern(commonEngine.combinations.DetectedPattern dp)
    {
      Point pReshuffle;
      for (int i = 0; i < 20; ++i)
      {
        pReshuffle = GetPoint();
        if (!Point.Contains(dp.SequenceInField, pReshuffle))
        {
          return pReshuffle;
        }
      }
      return null;
    }

    private void DoSwap()
    {
      Point p1;
      Point p2;
      Match3Swap swap = new Match3Swap();
      SwapParams swapParams = new SwapParams();
      swapParams.Cheat = true;
      swap.InitSwapParams(swapParams);

      // Ten random swaps per call. Swap skips any pair that has a null point or the same point
      // twice, so fewer than ten may take effect.
      for (int i = 0; i < 10; ++i)
      {
        p1 = GetPoint();
        p2 = GetPoint();
        Swap(p1, p2);
      }
    }

    private Point GetPoint()
    {
      Point p;
      for (int i = 0; i < 20; ++i)
      {
        // Draws a cell from NovaRandom.Num with bounds 0 to Width - 1 and 0 to Height - 1. It
        // tries up to 20 times and returns null if no draw hits a cell whose main element allows
        // reshuffle.
        p = new Point(NovaRandom.Instance.Num(0, _field.Width - 1), NovaRandom.Instance.Num(0, _field.Height - 1));
        if (_field.GetCell(p).GetMainElement().BaseProperties.Reshuffle)
        {
          return p;
        }
      }
      return null;
    }

    /// <summary>
    /// Exchanges only the main elements of the two cells. Both are read before either is changed,
    /// so neither is lost.
    /// </summary>
    private void Swap(Point p1, Point p2)
    {
      if ((p1 == null) || (p2 == null))
      {
        return;
      }
      if (Point.Equals(p1, p2))
      {
        return;
      }
      gameEngine.field.Cell cell1 = _field.GetCell(p1);
      gameEngine.field.Cell cell2 = _field.GetCell(p2);
      GameObject tmp1 = cell1.GetMainElement();
      GameObject tmp2 = cell2.GetMainElement();
      cell1.ChangeMainElement(tmp2);
      cell2.ChangeMainElement(tmp1);
    }

    private bool IsPreCombinations()
    {
      gameEngine.search.FlowSearchPreCombinations flowPreCombinations = new gameEngine.search.FlowSearchPreCombinations();
      flowPreCombinations.Init(_field, false);
      flowPreCombinations.Start();
      // True when at least one pre-combination exists on the field as it is now.
      return flowPreCombinations.CountPreCombinations > 0;
    }
    private bool IsCombinations()
    {
      gameEngine.match.flows.FlowGetCombinations flowGetCombinations = new gameEngine.match.flows.FlowGetCombinations();
      flowGetCombinations.Init(_field, false);
      flowGetCombinations.Start();
      return flowGetCombinations.Combinations.Count > 0;
    }

    private void DispatchEvents()
    {
      // Pairs the clone taken in Init with a clone of the current field as the before and after
      // states.
      gameEngine.events.field.Result result = new gameEngine.events.field.Result(_fieldStart, _field.FieldClone);
      gameEngine.events.field.reshuffle.ReshuffleEventData reshuffleEventData = new gameEngine.events.field.reshuffle.ReshuffleEventData(result);
      gameEngine.events.field.FieldEvent fieldEvent = new gameEngine.events.field.FieldEvent(reshuffleEventData);
      gameEngine.gameEngineEvents.EventEngine.Instance.Dispatch(fieldEvent);
    }
  }
}
