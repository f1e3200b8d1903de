/*
 * Exposes the targets UI view read-only and a settable list of booster icons.
 */
using UnityEngine;
using com.nova.core.gameEngine.pour.respawn.concrete;
using System.Collections.Generic;

public interface IMainGame
{
  TargetsUIView TargetView{ get; }
  List<BoosterIcon> BoostersIcons{ get; set; }
}
