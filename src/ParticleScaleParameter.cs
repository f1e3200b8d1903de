/*
 * Serializable value set holding particle start speed and size, a Vector2 parent scale and a scale
 * magnitude.
 */
using System;
using UnityEngine;

[Serializable]
public struct ParticleScaleParameter
{
  public float        startSpeed;
  public float        startSize;
  public Vector2      parentLosyScale;
  public float        scaleMagnitude;
}
