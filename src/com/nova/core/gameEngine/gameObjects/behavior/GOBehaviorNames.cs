/*
 * Behaviour name keys. GameObject.Destroy looks up DESTROY, and GOBDestroy passes it to its base.
 */
namespace com.nova.core.gameEngine.gameObjects.behavior
{
  public class GOBehaviorNames
  {
    public const string DESTROY = "destroy";
    public const string TAKING_DAMAGE = "takingDamage";
  }
}
