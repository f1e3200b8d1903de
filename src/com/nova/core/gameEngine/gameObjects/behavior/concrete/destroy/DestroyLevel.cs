/*
 * Destroy behaviour for layered objects. Process marks the source cell only when the level
 * property's current level is 1; otherwise it marks nothing. Clone gives the copy its own cloned
 * level property.
 */
using com.nova.core.gameEngine.gameObjects.properties.concrete;

namespace com.nova.core.gameEngine.gameObjects.behavior.concrete.destroy
{
  class DestroyLevel : GOBDestroy
  {
    private GOPLevel _gopLevel;

    public DestroyLevel(GOPLevel gopLevel)
      : base("level")
    {
      _gopLevel = gopLevel;
    }

    protected override void Process()
    {
      if (_gopLevel.CurLevel == 1)
      {
        this.AddDestroyItem(_pFrom);
        return;
      }
    }

    public override object Clone()
    {
      DestroyLevel gbdClone = new DestroyLevel((GOPLevel)_gopLevel.Clone());
      gbdClone.Points = this.Points;
      return gbdClone;
    }
  }
}
