/*
 * Behaviour listing the damage types an object responds to; HasDamageType checks by exact string
 * match. Clone passes the same list object, so both copies see any change to it.
 */
using System.Collections.Generic;

namespace com.nova.core.gameEngine.gameObjects.behavior.concrete.takingDamage
{
  class GOBTakingDamage : GOBehavior
  {
    private List<string> _damages;

    public GOBTakingDamage(List<string> damages)
      : base("takingDamage")
    {
      _damages = damages;
    }

    public bool HasDamageType(string damageType)
    {
      for (int i = 0; i < _damages.Count; ++i)
      {
        if (_damages[i].Equals(damageType))
        {
          return true;
        }
      }
      return false;
    }

    public override object Clone()
    {
      return new GOBTakingDamage(_damages);
    }
  }
}
