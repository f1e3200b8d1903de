/*
 * Base interaction for boosters. Each instance carries the action "useBooster" and a booster type
 * string. Target cells come from Points, which is null unless a subclass overrides it.
 */
using System.Collections.Generic;
using com.nova.core.gameEngine.externalInteraction;
using com.nova.core.utils;

namespace com.nova.core.gameEngine.boosters.concrete {
	public class BoosterInteraction : Interaction
	{
        private string _boostType;
		internal BoosterInteraction(string boostType) : base("useBooster")
		{
            _boostType = boostType;
		}
        public virtual List<Point> Points
        {
            get 
            {
                return null;
            }
        }

        public string BoostType
        {
            get { return _boostType; }
        }
    }
}
