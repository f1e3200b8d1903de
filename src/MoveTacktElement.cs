/*
 * Declares move hooks: before, during (to a Vector2) and after, plus three end steps that each
 * take a completion callback.
 */
using UnityEngine;
using com.nova.core.gameEngine.pour.respawn.concrete;
using System;

public interface MoveTacktElement
{
  void BeforeMove();
  void Move(Vector2 newPosition);
  void AfterMove();
  void BeforeMoveEnd(Action callback);
  void MoveEnd(Action callback);
  void AffterMoveEnd(Action callback);
}
