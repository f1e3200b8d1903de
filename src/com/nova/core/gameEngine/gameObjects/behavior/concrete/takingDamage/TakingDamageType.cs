/*
 * Damage type strings that GOBTakingDamage.HasDamageType compares against.
 */
namespace com.nova.core.gameEngine.gameObjects.behavior.concrete.takingDamage
{
  class TakingDamageType
  {
    public const string DIRECT = "direct";
    public const string NEARLY = "nearly";
  }
}
