/*
 * Turns a destroy contract into the GOBDestroy subclass named by its Type string and copies the
 * contract's points. An unknown type falls back to a plain GOBDestroy, which marks only the source
 * cell.
 */
using com.nova.core.dataContract.gameEngine.gameObjects.behavior;
using com.nova.core.gameEngine.gameObjects.properties;
using com.nova.core.gameEngine.gameObjects.properties.concrete;
using com.nova.core.debug;


namespace com.nova.core.gameEngine.gameObjects.behavior.concrete.destroy
{
  class CreateDestroy
  {
    public CreateDestroy()
    {
    }

    public static GOBDestroy GetDestroy(GOCDestroy contract, GameObject go)
    {
      GOBDestroy destroy;

      switch (contract.Type)
      {
        case "horizontal":
          destroy = new DestroyHorizontal();
          break;
        // Matches DestroyType.VERTICAL exactly; any other spelling falls through to the default
        // plain destroy.
        case "verical":
          destroy = new DestroyVertical();
          break;
        case "diagonal":
          destroy = new DestroyDiagonal();
          break;
        case "square":
          destroy = new DestroySquare();
          break;
        case "multi":
          destroy = new DestroyMulti();
          break;
        case "level":
          // The object needs its "level" property before this runs; without it, the cast yields
          // null and DestroyLevel receives null.
          GOPLevel gopLevel = (GOPLevel)go.GetProperty("level");
          destroy = new DestroyLevel(gopLevel);
          break;
        default:
          destroy = new GOBDestroy();
          break;
      }
      // The new instance still has points 0, so the Points setter accepts this first value.
      destroy.Points = contract.Points;
      return destroy;
    }
  }
}
