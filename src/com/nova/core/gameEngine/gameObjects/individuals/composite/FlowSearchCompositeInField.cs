/*
 * Rebuilds the composite registry from a field. The constructor clears CompositeStorage, then
 * walks every cell column by column and passes each cell's composite-property object, with its
 * point, to AddOnePart. Covered and tact scans read the composites registered here, so this scan
 * should run before them.
 */
using com.nova.core.gameEngine.events.field;
using com.nova.core.gameEngine.field;
using com.nova.core.gameEngine.gameObjects;
using com.nova.core.gameEngine.gameObjects.properties.concrete;
using com.nova.core.utils;

namespace com.nova.core.gameEngine.gameObjects.individuals.composite
{
    class FlowSearchCompositeInField
    {
        public FlowSearchCompositeInField(Field field)
        {
            CompositeStorage.Instance.Clear();
            Start(field);
        }

        public void Start(Field field)
        {
            for (int j = 0; j < field.Width; j++)
            {
                for (int k = 0; k < field.Height; k++)
                {
                    GameObject go = field.GetCell(j, k).GetObjectByProperty("composite");
                    if(go == null) { continue; }
                    GameObjectPosition gop = new GameObjectPosition(go, new Point(j, k));
                    CompositeStorage.Instance.AddOnePart(gop);
                }
            }
        }
    }
}
