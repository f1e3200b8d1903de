/*
 * Clears whole detected patterns from the board and records what was removed. For each cell of a
 * pattern it snapshots the main object and position, runs that object's own destroy behaviour, and
 * then removes layer 5 through DestructHard.
 */
using System.Collections.Generic;

using com.nova.core.utils;
using com.nova.core.gameEngine.commonEngine.combinations;
using com.nova.core.gameEngine.events;
using com.nova.core.gameEngine.events.@field;
using com.nova.core.gameEngine.events.field.destruction;
using com.nova.core.gameEngine.gameObjects;

namespace com.nova.core.gameEngine.field.destruction
{
    internal class Destruction
    {
        public Destruction()
        {
        }
        
        /// <summary>
        /// Gives one result per pattern, in the same order as dp.
        /// </summary>
        public List<ResultDestructionPattern> RemoveSequence(Field field, List<DetectedPattern> dp)
		{
            List<ResultDestructionPattern> result = new List<ResultDestructionPattern>();
            for (int i = 0; i < dp.Count; i++)
            {
                result.Add(Remove(field, dp[i]));
            }
            
            return result;
		}

		public ResultDestructionPattern Remove(Field field, DetectedPattern detectedPattern)
		{
		    Point p;
            GameObject go;
            List<Point> points = new List<Point>();

            // The pattern name is kept on the result so callers can tell the patterns apart.
            ResultDestructionPattern rd = new ResultDestructionPattern(null,null,detectedPattern.Name);
		    
			for (int i = 0; i < detectedPattern.SequenceInField.Count; i++)
			{
				p = (Point)detectedPattern.SequenceInField[i].Clone();
				// The object and point are cloned before destruction, so the record keeps the
				// object as it was before removal.
				rd.AddGameObject(new GameObjectPosition((GameObject)field.GetCell(p.X,p.Y).GetMainElement().Clone(), (Point)detectedPattern.SequenceInField[i].Clone()));
				go = field.GetCell(p.X, p.Y).GetMainElement();
				// The element's destroy behaviour starts at this cell before the hard removal
				// below, because the object must still be in the cell.
				points = go.Destroy().Start(field, p);
				DestructHard.RemoveItemFromField(field, p, 5);
			}
            rd.AddFieldAfter(null);
			return rd;
		}
    }
}
