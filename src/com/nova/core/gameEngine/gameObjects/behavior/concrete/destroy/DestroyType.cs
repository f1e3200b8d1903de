/*
 * Destroy type keys, matching the strings that CreateDestroy switches on.
 */
namespace com.nova.core.gameEngine.gameObjects.behavior.concrete.destroy
{
  public class DestroyType
  {
    public const string SIMPLE = "simple";
    public const string HORIZONTAL = "horizontal";
    public const string VERTICAL = "verical";
    public const string DIAGONAL = "diagonal";
    public const string SQUARE = "square";
    public const string MULTI = "multi";
    public const string LEVEL = "level";

    /// <summary>
    /// True for the five area types horizontal, verical, diagonal, square and multi. Simple, level
    /// and any other string give false.
    /// </summary>
    public static bool IsDestroyCombo( string destroyType )
    {
      switch ( destroyType )
      {
        case DestroyType.HORIZONTAL:
        case DestroyType.VERTICAL:
        case DestroyType.DIAGONAL:
        case DestroyType.SQUARE:
        case DestroyType.MULTI:
          return true;
          default:
          return false;
      }
    }
  }
}
