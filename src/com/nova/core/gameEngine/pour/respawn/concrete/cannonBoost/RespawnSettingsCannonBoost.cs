/*
 * Settings record for the cannon-boost generator, registered under NAME_CANNON. RespawnCannonBoost
 * changes it in place, taking names out of objs and adding to curGen.
 */
using System;
using System.Collections.Generic;

namespace com.nova.core.gameEngine.pour.respawn.concrete.cannonBoost
{
    class RespawnSettingsCannonBoost : RespawnSettings
    {
        public List<String> objs;
        public int countMoves;
        public int curMoves;
        public int must;
        public int curGen;

        public RespawnSettingsCannonBoost() : base(NAME_CANNON)
        {
        }
    }
}
