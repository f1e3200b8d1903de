/*
 * Carries the state of one pour that the generation calculators read: the field level with its
 * targets, the level's move count, the current pour number, the points that must be filled and
 * some flags. RoadPercent and CurrMoves are derived from the pour number, and Print shows both.
 */
using System.Collections.Generic;

using com.nova.core.gameEngine.@field;
using com.nova.core.gameEngine.@field.targets;

using com.nova.core.dataContract.gameEngine.level;
using com.nova.core.gameEngine.match.swap;
using com.nova.core.gameEngine.match.swap.swapCombo;

using com.nova.core.gameEngine.pour.control.scenario;

using com.nova.core.gameEngine.gameObjects;
using com.nova.core.gameEngine.events.@field;
using com.nova.core.gameEngine.pour.control.fun;
using com.nova.core.gameEngine.pour.control.calculate;

using UnityEngine;
using com.nova.core.utils;
using com.nova.core.debug;

namespace com.nova.core.gameEngine.pour.control.data
{
    class GameData : IPrint
    {
        /// <summary>
        /// CalculateParams and ForceWork read the field, the targets and the colours through this.
        /// </summary>
        public FieldLevel _fieldLevel;
       
        public int movesStart; //level moves

        /// <summary>
        /// The order of the current pour. Start at 1
        /// </summary>
        public int movesCurr;

        public int finishType;

       
        public int needItems;

        //need this points
        public List<Point> needPoints;

        public bool isPayOn;

        public int isFreePlayOn;

        /// <summary>
        /// Integer maths: movesCurr 6 with movesStart 20 gives 25, the first pour gives 0, and a
        /// movesStart of 0 throws DivideByZeroException.
        /// </summary>
        public int RoadPercent
        {
            get
            {
                return (movesCurr - 1) * 100 / movesStart;
            }
        }
       
        /// <summary>
        /// Counts the pours already made, because movesCurr starts at 1.
        /// </summary>
        public int CurrMoves
        {
            get
            {
                return movesCurr-1;
            }

        }
       
        #region IPrint
        /// <summary>
        /// Example: movesCurr 6 with movesStart 20 prints "moves: 5/20  25%".
        /// </summary>
        public string Print()
        {
            string str = string.Empty;  
            str += "moves: " + (movesCurr - 1) + "/" + movesStart;
            str += "  "+  RoadPercent + "%" ;

            str += "\n";
            return str;
        }
        #endregion
    }
}
