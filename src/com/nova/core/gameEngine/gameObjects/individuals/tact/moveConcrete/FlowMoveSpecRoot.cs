/*
 * Shifts movable composites on the match field by one cell and sends the moves out as a single
 * field event. Construction does all the work. The constructor takes the field and calls Start,
 * which runs MoveProcess on each movable composite in MoveTactStorage and then calls Dispatch.
 * MoveProcess uses CheckDirection and CanMove to pick the first open direction. Move then rewrites
 * the field cells and the composite's Parts list, and adds one ResultMoveTact to _results for each
 * composite it moves.
 */
using com.nova.core.gameEngine.match.combinations;
using com.nova.core.gameEngine.gameObjects.properties.concrete;
using com.nova.core.gameEngine.gameObjects.properties;
using com.nova.core.gameEngine.gameObjects.individuals.composite;
using System.Collections.Generic;
using com.nova.core.gameEngine.commonEngine.combinations;
using com.nova.core.utils;
using UnityEngine;
using com.nova.core.gameEngine.commonEngine;
using com.nova.core.gameEngine.gameEngineEvents;
using com.nova.core.gameEngine.events;
using com.nova.core.gameEngine.@field;
using UnityEngine.UI;
using com.nova.core.gameEngine.events.@field;
using com.nova.core.gameEngine.events.@field.moving;

namespace com.nova.core.gameEngine.gameObjects.individuals.tact.moveConcrete
{
  internal class FlowMoveSpecRoot
  {
    private Field _field;
    /// <summary>
    /// Holds one entry per composite actually moved, in storage order. If nothing moved, the list
    /// stays empty and Dispatch sends nothing.
    /// </summary>
    private List<ResultMoveTact> _results;

    public FlowMoveSpecRoot()
    {
      this._field = Game.Instance.Match3.FieldLevel.Field;
      this._results = new List<ResultMoveTact>();
      // Start runs inside the constructor, so creating an instance moves composites and dispatches
      // at once. The match field must already be loaded by then.
      this.Start();
    }

    private void Start()
    {
      for (int index = 0; index < MoveTactStorage.Instance.composite.Count; ++index)
      {
        Composite composite = MoveTactStorage.Instance.composite[index];
        if (composite.IsMovable)
          this.MoveProcess(composite);
      }
      this.Dispatch();
    }

    public void Dispatch()
    {
      if (this.ResultMoves.Count == 0)
        return;
      // The outer Result is built with nulls, so the moves travel only as added results. Each
      // ResultMoveTact is cast to Result when it is added.
      Result result = new Result(null, null);
      MoveTactEventData moveTactEventData = new MoveTactEventData(result);
      for (int index = 0; index < this.ResultMoves.Count; ++index)
        moveTactEventData.AddResult((Result) this.ResultMoves[index]);
      FieldEvent fieldEvent = new FieldEvent(moveTactEventData, null);
      EventEngine.Instance.Dispatch(fieldEvent);
    }

    private void MoveProcess(Composite composite)
    {
      // Directions are tried in a fixed order: (-1,0), (1,0), (0,-1), (0,1). The first one that
      // passes is used, so a composite moves at most one cell per run. If all four fail, it stays
      // where it is.
      Point pointMove = null;
      pointMove = new Point(-1, 0);
      if (this.CheckDirection(composite, pointMove))
      {
        this.Move(composite, pointMove);
      }
      else
      {
        pointMove = new Point(1, 0);
        if (this.CheckDirection(composite, pointMove))
        {
          this.Move(composite, pointMove);
        }
        else
        {
          pointMove = new Point(0, -1);
          if (this.CheckDirection(composite, pointMove))
          {
            this.Move(composite, pointMove);
          }
          else
          {
            pointMove = new Point(0, 1);
            if (!this.CheckDirection(composite, pointMove))
              return;
            this.Move(composite, pointMove);
          }
        }
      }
    }

    private bool CheckDirection(Composite composite, Point pointMove)
    {
      // Counts the parts whose shifted cell accepts them, and requires all of them to pass, so one
      // failing part blocks the whole composite. A composite with no parts passes, because 0
      // equals 0.
      int num1 = 0;
      for (int index = 0; index < composite.Parts.Count; ++index)
      {
        Point parts = composite.Parts[index];
        // Each part's current cell must hold an object with the covered property. Its Target id is
        // the object the destination cell has to contain.
        GameObject destination = this._field.GetCell(parts).GetObjectByProperty("covered");
        GOPCovered gopCovered = GOPProxy.GetGOPCovered(destination);
        Point point = Point.Sum(composite.Parts[index], pointMove);
        if (this.CanMove(point, gopCovered.Target, composite.IdComposite))
          ++num1;
      }
      return composite.Parts.Count == num1;
    }

    private bool CanMove(Point point, string coverId, int compositeId)
    {
      // The checks run in order: inside the field, then the destination has an object with the
      // cover id, then no foreign object on layer 2.
      if (!this.FieldLocal.CheckCoord(point))
        return false;
      GameObject destination1 = this.FieldLocal.GetCell(point).GetObjectById(coverId);
      if (destination1 == null)
        return false;
      GameObject destination2 = this.FieldLocal.GetCell(point).GetObjectByLayer(2);
      // An object on layer 2 blocks the move unless its composite head has the same id. This lets
      // a shape slide onto cells its own parts still hold. For example, parts (3,4),(4,4) moving
      // by (-1,0) put the second part onto (3,4).
      if (destination2 != null)
      {
        GOPComposite composite = GOPProxy.GetGOPComposite(destination2);
        if (composite.Head.IdComposite != compositeId)
          return false;
      }
      return true;
    }

    private void Move(Composite composite, Point pointMove)
    {
      // Every piece is removed in the first loop before any clone is added in the second.
      // Otherwise, when moving by (1,0), a piece placed on (4,4) could be the one the
      // composite-property lookup finds when the part at (4,4) is processed next.
      ResultMoveTact resultMove = new ResultMoveTact();
      for (int index = 0; index < composite.Parts.Count; ++index)
      {
        Point point1 = Point.Sum(composite.Parts[index], pointMove);
        GameObject destination = this._field.GetCell(composite.Parts[index]).GetObjectByProperty("composite");
        this.FieldLocal.GetCell(composite.Parts[index]).DestructElementSoft(destination);
        GameObjectPositionMove point2 = new GameObjectPositionMove(destination, point1.ClonePoint, composite.Parts[index].ClonePoint);
        // Parts is updated in place, so the composite held in MoveTactStorage ends up at its new
        // cells.
        composite.Parts[index] = point1.ClonePoint;
        resultMove.AddObjectsMove(point2);
      }
      for (int index = 0; index < resultMove.ObjectsMove.Count; ++index)
      {
        GameObjectPositionMove gameObjectPositionMove = resultMove.ObjectsMove[index];
        // The object added to the new cell is a clone made with CloneGamObject, not the removed
        // instance.
        this.FieldLocal.GetCell(gameObjectPositionMove.Point).AddElement(gameObjectPositionMove.GameObject.CloneGamObject);
      }
      this._results.Add(resultMove);
    }

    private Field FieldLocal
    {
      get
      {
        return this._field;
      }
    }

    public List<ResultMoveTact> ResultMoves
    {
      get
      {
        return this._results;
      }
    }
  }
}
