/*
 * Id strings for empty placeholder objects. GameObjectBuilder maps "E" to EMPTY_TEMP_OBJECT, and
 * GOBDestroy.CheckItem refuses to destroy the "I" and "H" ids.
 */
namespace com.nova.core.gameEngine.gameObjects
{
  public class GOIds
  {
    public const string EMPTY_TEMP_OBJECT = "e";
    public const string EMPTY_OBJECT_I = "I";
    public const string EMPTY_OBJECT_H = "H";
  }
}
