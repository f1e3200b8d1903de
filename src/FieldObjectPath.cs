/*
 * Turns the cells a field object falls through into a reversed full path and a shorter list of
 * turning points. It then hands those points to the object's view one at a time as move targets.
 * SetPath must fill the lists before NextCellShortPath or the path getters run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class FieldObjectPath
{
  public FieldObjectPath(FieldObject fieldObject, int startDropIndex, List<GameCell> path)
  {
    this.fieldObject = fieldObject;
    this.SetPath(path);
  }

  // методы
  public void SetPath(List<GameCell> path)
  {
    // A null path leaves both lists unset.
    if (path == null)
    {
      return;
    }

    // longPath is the caller's own list, so the Reverse below reorders it for the caller too.
    longPath = path; // Важно сохранить полный путь

    longPath.Reverse();
    this.SetShortPath();

  }

  /// <summary>
  /// Drops each cell whose next cell has the same x and a greater y, keeping turns and the final
  /// cell. For example, [(2,0),(2,1),(2,2),(3,3)] becomes [(2,2),(3,3)]. Needs at least one cell.
  /// </summary>
  private void SetShortPath()
  {
    var shortPath = new List<GameCell>();
    var prevCell = longPath[0];
    for (int i = 0; i < longPath.Count-1; i++) {
      if (longPath[i + 1].position.y > prevCell.position.y && longPath[i + 1].position.x == prevCell.position.x) {
      } else {
        shortPath.Add(prevCell);
      }
      prevCell = longPath[i + 1];
    }
    shortPath.Add(prevCell);

    this.shortPath = shortPath;
  }

  /// <summary>
  /// Sends the object on to the next cell of the short path; reaching its last cell finishes.
  /// </summary>
  public void NextCellShortPath()
  {
    isStartMove = true;
    // Clamped to the last index, so extra calls re-send the final cell. From index 0 the first
    // call targets shortPath[1].
    currentPositionIndex = Math.Min(currentPositionIndex + 1, shortPath.Count - 1);
    fieldObject.setViewDestinationCell(shortPath[currentPositionIndex]);
    isFinishPosition = currentPositionIndex == shortPath.Count - 1;
  }

  public GameCell GetBeginPath()
  {
    return this.longPath[0];
  }
  public GameCell GetEndPath()
  {
    return this.longPath[this.longPath.Count - 1];
  }
  // переменные
  public FieldObject fieldObject { get; private set; }
  public List<GameCell> longPath { get; set; }
  public List<GameCell> shortPath { get; private set; }
  public int currentPositionIndex { get; set; }
  public bool isFinishPosition { get; private set; }
  public bool isStartMove { get; private set; }
  public float distanceShortPath { get; private set; }
  public float distanceLongPath { get; private set; }
}
