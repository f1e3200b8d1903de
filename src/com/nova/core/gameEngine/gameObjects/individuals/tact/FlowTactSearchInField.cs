/*
 * Rebuilds MoveTactStorage from a field. It clears the storage, then scans every cell column by
 * column and hands each moveTact object, with its point, to Add. Composite parts are stored
 * through their Head, so scanning composites first lets Add recognise and skip later cells of the
 * same composite.
 */
using com.nova.core.gameEngine.events.@field;
using com.nova.core.gameEngine.field;
using com.nova.core.gameEngine.gameObjects.properties.concrete;
using com.nova.core.utils;

namespace com.nova.core.gameEngine.gameObjects.individuals.tact
{
    public class FlowTactSearchInField
    {
        public FlowTactSearchInField(Field field)
        {
            MoveTactStorage.Instance.Clear();
            Start(field);
        }

        public void Start(Field field)
        {
            for (int j = 0; j < field.Width; j++)
            {
                for (int k = 0; k < field.Height; k++)
                {
                    Cell cell = field.GetCell(j, k);
                    GameObject tactObj = cell.GetObjectByProperty("moveTact");
                    if(tactObj == null) { continue; }
                    GameObjectPosition gop = new GameObjectPosition(tactObj, new Point(j, k));
                    MoveTactStorage.Instance.Add(gop);
                }
            }
        }
    }
}
