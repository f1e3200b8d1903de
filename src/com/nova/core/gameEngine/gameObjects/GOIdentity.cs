/*
 * Static checks that classify a game object by its base Id, Type or Name, or by its properties
 * through GOPProxy, plus a lookup of display names by id. Most checks return false for a null
 * object. IsCombo and IsColor expect a non-null object, because they have no null guard.
 */
using com.nova.core.dataContract.gameEngine;
using com.nova.core.gameEngine.gameObjects.properties;
using com.nova.core.gameEngine.gameObjects.properties.concrete;
using com.nova.core.gameEngine.match.swap.swapCombo;
using com.nova.core.gameEngine.pour.control.scenario;


namespace com.nova.core.gameEngine.gameObjects
{
  public class GOIdentity
  {
    public GOIdentity()
    {
    }

    public static bool IsMulti(GameObject gameObject)
    {
      if (gameObject == null)
      {
        return false;
      }

      // True only for the exact id "m5"; string equality is case-sensitive.
      if (gameObject.BaseProperties.Id == "m5")
      {
        return true;
      }
      return false;
    }

    public static bool IsCannonBooster(GameObject gameObject)
    {
      if (gameObject == null)
      {
        return false;
      }

      if (gameObject.BaseProperties.Type == "сannonBooster")
      {
        return true;
      }
      return false;
    }

    public static bool IsPuzzle(GameObject gameObject)
    {
      if (gameObject == null)
      {
        return false;
      }

      if (gameObject.BaseProperties.Type == "puzzleDrop")
      {
        return true;
      }
      return false;
    }

    public static bool IsMarker(GameObject gameObject)
    {
      if ( gameObject == null )
      {
        return false;
      }
      // After the null guard, the answer comes entirely from GOPProxy.IsObjWithMarker.
      return GOPProxy.IsObjWithMarker( gameObject );
    }

    public static bool IsCombo(GameObject gameObject)
    {
      // Checks the object's Name, not its Id, against ComboType.
      return ComboType.IsCombo(gameObject.BaseProperties.Name);
    }

    public static bool IsColor(GameObject gameObject)
    {
      return !(GOPProxy.GetGOPColor(gameObject) == null);
    }

    public static bool IsEmpty(GameObject gameObject)
    {
      if (gameObject == null)
      {
        return false;
      }

      // True only for the temporary empty id "e"; the "I" and "H" empty ids in GOIds do not count.
      if (gameObject.BaseProperties.Id == GOIds.EMPTY_TEMP_OBJECT)
      {
        return true;
      }
      return false;
    }

    public static bool IsSimpleBall(GameObject gameObject)
    {
      if (gameObject == null)
      {
        return false;
      }

      // Ids b1 through b6 count as simple balls; any other id, including an uppercase form, gives
      // false.
      switch (gameObject.BaseProperties.Id)
      {
        case "b1":
        case "b2":
        case "b3":
        case "b4":
        case "b5":
        case "b6":
          return true;
        default:
          return false;
      }
    }

    /// <summary>
    /// Known ids map to labels padded to six characters, such as "b2" to "blue  " and "b5" to "X3
    /// ". Any other id is returned unchanged.
    /// </summary>
    public static string GetNameById(string goId)
    {
      string name = string.Empty;

      switch (goId)
      {
        case "b1":
          name += "green ";
          break;
        case "b2":
          name += "blue  ";
          break;
        case "b3":
          name += "yellow";
          break;
        case "b4":
          name += "red   ";
          break;
        case "b5":
          name += "X3    ";
          break;
        case "b6":
          name += "X3_1  ";
          break;
        case "g":
          name += "glass ";
          break;
        default:
          name = goId;
          break;
      }

      return name;
    }
  }
}
