/*
 * Builds the respawn settings for a level from its contract and field. A static-locker entry is
 * added when the contract has rml values. A cannon-boost entry gets a shuffled list of cannon ids
 * taken from the contract's rcb counts or, without them, generated when the field already holds a
 * cannon booster. The result holds zero, one or two entries, with the static locker first.
 */
using com.nova.core.dataContract.gameEngine.level;
using com.nova.core.gameEngine.@field;
using com.nova.core.gameEngine.gameObjects;
using com.nova.core.gameEngine.pour.respawn.concrete.cannonBoost;
using com.nova.core.gameEngine.pour.respawn.concrete.staticLocker;
using com.nova.core.utils;
using System;
using System.Collections.Generic;

namespace com.nova.core.gameEngine.pour.respawn
{
    class FlowCreateRespawnSettings
    {
        public FlowCreateRespawnSettings()
        {
        }

        public List<RespawnSettings> CreateSettings(Field field, LevelContract lc, List<string> colorsInField) 
        {
            List<RespawnSettings> result = new List<RespawnSettings>();

            RespawnSettings rs1 = CreateStaticLocker(field, lc);

            if (rs1 != null)
            {
                result.Add(rs1);
            }

            RespawnSettingsCannonBoost rs2 = CreateCannonBoost(field, lc, colorsInField);
            if (rs2 != null)
            {
                result.Add(rs2);
            }
            
            return result;
        }

        private RespawnSettingsStaticLocker CreateStaticLocker(Field field, LevelContract lc)
        {
            // Without lc or lc.rml there is no static-locker setting; rml must contain the keys
            // "ml" and "pts".
            if (lc == null || lc.rml == null)
            {
                return null;
            }
            RespawnSettingsStaticLocker result = new RespawnSettingsStaticLocker();
            // lc.m holds the level's move count as text; Int32.Parse throws if it isn't a number.
            result.countMoves = Int32.Parse(lc.m);
            result.maxLockerLevel = lc.rml["ml"];
            result.mustGenerateCount = lc.rml["pts"];
            // Moves start at the full count here, whereas the cannon setting starts curMoves at 0.
            result.curMoves = result.countMoves;
            return result;
        }

        private RespawnSettingsCannonBoost CreateCannonBoost(Field field, LevelContract lc, List<string> colorsInField)
        {            
            // Unlike CreateStaticLocker, this reads lc without a null check, so lc must be
            // non-null. Ids from rcb take priority over the field scan.
            List<string> items = FillFromSettings(lc.rcb, colorsInField);            
            if (items == null)
            {
                items = FillFromField(field, lc, colorsInField);
            }

            if (items == null)
            {
                return null;
            }

            RespawnSettingsCannonBoost result = new RespawnSettingsCannonBoost();

            result.objs = items;
            // must is the number of cannon ids in objs; curGen starts at 0.
            result.must = items.Count;
            result.curGen = 0;

            result.countMoves = Int32.Parse(lc.m);
            result.curMoves = 0;
            return result;
        }

        private List<string> FillFromSettings(Dictionary<string, int> rcb, List<string> colorsInField)
        {            
            if (rcb == null)
            {
                return null;
            }

            List<string> paramList = new List<string>();
            string strObj;
            // rcb["v"] ids get the prefix "cv" and rcb["h"] ids get "ch", each followed by a
            // random entry from colorsInField. For example, v=2 and h=1 give two "cv" ids and one
            // "ch" id.
            for (int i = 0; i < rcb["v"]; i++)
            {
                strObj = "cv" + NovaRandom.Instance.GetNumFromList(colorsInField);
                paramList.Add(strObj);
            }
            for (int i = 0; i < rcb["h"]; i++)
            {
                strObj = "ch" + NovaRandom.Instance.GetNumFromList(colorsInField);
                paramList.Add(strObj);
            }

            List<string> result = new List<string>();

            int rnd = 0;
            // Shuffles by repeatedly moving a randomly picked entry into result, so each id is
            // kept exactly once.
            while (paramList.Count > 0)
            {
                rnd = NovaRandom.Instance.Num(0, paramList.Count - 1);
                result.Add(paramList[rnd]);
                paramList.RemoveAt(rnd);
            }

            return result;
        }

        private List<string> FillFromField(Field field, LevelContract lc, List<string> colorsInField)
        {            
            bool isCannons = false;
            // Only checks whether any cell's main element is a cannon booster; the number of
            // boosters doesn't matter.
            for (int i = 0; i < field.Width; i++)
            {
                for (int j = 0; j < field.Height; j++)
                {
                    if (GOIdentity.IsCannonBooster(field.GetCell(i, j).GetMainElement()))
                    {
                        isCannons = true;
                        break;
                    }
                }
            }            
            if (!isCannons)
            {
                return null;
            }            
            
            int countCannons = 0;
            int levelMoves = Int32.Parse(lc.m);
            // One cannon for a start drawn by Num(1, 5), plus one for each Num(3, 6) step added
            // until the sum reaches the level's moves. For example, with 20 moves a start of 4 and
            // steps 5, 6, 3, 4 give 9, 15, 18, 22 and 5 cannons. A start already at or above the
            // moves gives 1.
            int source = NovaRandom.Instance.Num(1, 5);
            countCannons = 1;
            while (source < levelMoves)
            {
                source += NovaRandom.Instance.Num(3, 6);
                countCannons ++;
            }            


            List<string> cannonColors = new List<string>();
            string cannonId = string.Empty;
            int hv;
            for (int i = 0; i < countCannons; i++)
            {
                // An hv of 1 gives a "ch" id and any other value gives "cv"; then a random color
                // from colorsInField is appended.
                hv = NovaRandom.Instance.Num(1, 2);
                if (hv == 1)
                {
                    cannonId = "ch";
                }
                else
                {
                    cannonId = "cv";
                }
                cannonId += NovaRandom.Instance.GetNumFromList(colorsInField);
                cannonColors.Add(cannonId);
            }
            return cannonColors;
        }
    }
}
