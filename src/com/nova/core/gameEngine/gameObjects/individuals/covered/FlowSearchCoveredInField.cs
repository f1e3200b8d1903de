/*
 * Rebuilds the covered storage from a field. After clearing it, each cell is scanned column by
 * column: the object with a covered property is taken, the object with that property's target id
 * is found in the same cell, and both are stored as a pack with the cell's point. AddPack drops
 * repeat cells of the same composite.
 */
using com.nova.core.gameEngine.field;
using com.nova.core.gameEngine.gameObjects.properties.concrete;
using com.nova.core.utils;

namespace com.nova.core.gameEngine.gameObjects.individuals.covered
{
    class FlowSearchCoveredInField
    {


        public FlowSearchCoveredInField(Field field)
        {
            CoveredStorage.Instance.Clear();
            Start(field);
        }

        public void Start(Field field)
        {
            for (int j = 0; j < field.Width; j++)
            {
                for (int k = 0; k < field.Height; k++)
                {
                    Cell cell = field.GetCell(j, k);
                    GameObject hideObj = cell.GetObjectByProperty("covered");
                    if(hideObj == null) { continue; }
                    GOPCovered gopCovered = (GOPCovered)hideObj.GetProperty("covered");
                    string targetID = gopCovered.Target;
                    // The cover object is looked up only in the hidden object's own cell.
                    GameObject coverObj = cell.GetObjectById(targetID);
                    CoveredPack coveredPack = new CoveredPack(hideObj, coverObj, new Point(j, k));
                    CoveredStorage.Instance.AddPack(coveredPack);
                }
            }
        }

    }
}
