/*
 * Builds the list of objects for a forced pour. Work stores the GameData, resets lgop to null and
 * name to "unknown", then picks a strategy by target type. For colour targets it searches the
 * field once for pre-combinations and takes the first one found, trying target colours from the
 * highest Percent down; if none is found, or the target is not a colour target, it falls back to
 * FlowGenerateCombo with the need points. Any pattern found becomes one ball of its colour at each
 * point in lgop, together with a descriptive name.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using com.nova.core.gameEngine.pour.control.data;
using com.nova.core.gameEngine.@field;
using com.nova.core.gameEngine.gameObjects;
using com.nova.core.gameEngine.@field.targets;



using com.nova.core.gameEngine.pour.control.fun;

using com.nova.core.gameEngine.match.swap.swapCombo;






using com.nova.core.gameEngine.events.@field;
using com.nova.core.utils;


namespace com.nova.core.gameEngine.pour.control.calculate.force
{
   

    class ForceWork
    {
        /// <summary>
        /// Passed to FlowGenerateCombo in Default.
        /// </summary>
        bool _mustCombo;
        public string name;
        /// <summary>
        /// Filled by AddToList with one object for each point of the chosen pattern.
        /// </summary>
        public List<GameObjectPosition> lgop;
         GameData _gameData;
        public ForceWork(bool mustCombo)
        {
            _mustCombo = mustCombo;
        }


        public void Work(GameData gameData)
        {
            _gameData = gameData;
            lgop = null;//if null generate common shot
            name = "unknown";
            
            CheckForceType();
            
        }
        /// <summary>
        /// set need object 
        /// </summary>
        void CheckForceType()
        {
            
             string type = _gameData._fieldLevel.Targets.TypeTarget;
            if (TargetType.IsColor(type))
            {
                Color();
                return;
            }

            Default();

        }

        void Color()
        {
            Dictionary<string, int> d = new Dictionary<string, int>();
            for (int i = 0; i < _gameData._fieldLevel.Targets.Targets.Count; i++)
            {
                // Dictionary.Add throws if two targets map to the same colour.
                d.Add(TargetType.GetColorByTarget( _gameData._fieldLevel.Targets.Targets[i].IdTarget),_gameData._fieldLevel.Targets.Targets[i].Percent );
            }

            List<KeyValuePair<string, int>> sortList = d.ToList();

            // Sorts by Percent in descending order: with 30 and 70, the 70 colour is tried first.
            sortList.Sort((pair1, pair2) => pair2.Value.CompareTo(pair1.Value));   

           
            //result _detecedPrePattern
            DetectedPotentialPrePattern dpp = null;
            // The field is searched once here, and each colour is then queried from that result.
            FlowSearchPotentialPreCombination sc = new FlowSearchPotentialPreCombination(_gameData._fieldLevel.Field);
            sc.Work(_gameData._fieldLevel.ColorInField);

           
            for (int i = 0; i < sortList.Count; i++)
            {
                 dpp = sc.GetDetectedByColor(sortList[i].Key);
                if (dpp != null)
                    break;
            }


            // With no pre-combination for any colour, it falls back to the general combo search.
            if (dpp == null)
            {
                Default();
                return;
            }
                    

            AddToList(dpp.Pattern.SequenceInField,dpp.Color);
            name = dpp.Pattern.Name +" : color "+ dpp.Color;

        }

       

        void Default()
        {
             FlowGenerateCombo gs = new FlowGenerateCombo(_mustCombo);
            // A null result leaves lgop null and name "unknown".
            DetectedPatternPotential dttp= gs.Work(_gameData._fieldLevel.Field, _gameData._fieldLevel.ColorInField, _gameData.needPoints);
           

         
            if (dttp == null)
            {
                return;
            }

            AddToList(dttp.SequenceInField, dttp.Color);
            name = dttp.Name + ": color "+ dttp.Color;
        }
        void AddToList(List<Point> lp, string color)
        {
            lgop = new List<GameObjectPosition>();
            GameObjectPosition gop;
            for (int i = 0; i < lp.Count; i++)
            {
                // The object id is "b" followed by the pattern colour.
                gop = new GameObjectPosition(GameEngineManager.Instance.GameObjectBuilder.GetGameObject("b"+ color), lp[i]);
                lgop.Add(gop);
            }
        }
    }
}
