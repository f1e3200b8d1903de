/*
 * Destroy behaviour that marks every cell in the source row that CheckItem accepts, including the
 * source cell, scanning X from 0 to Width - 1.
 */
using com.nova.core.utils;

namespace com.nova.core.gameEngine.gameObjects.behavior.concrete.destroy
{
  public class DestroyHorizontal : GOBDestroy
  {
    public DestroyHorizontal()
      : base("horizontal")
    {
    }

    protected override void Process()
    {
      for (int i = 0; i < _field.Width; ++i)
      {
        if (CheckItem(i, _pFrom.Y))
        {
          this.AddDestroyItem(new Point(i, _pFrom.Y));
        }
      }
    }

    public override object Clone()
    {
      DestroyHorizontal gbdClone = new DestroyHorizontal();
      gbdClone.Points = this.Points;
      return gbdClone;
    }
  }
}
