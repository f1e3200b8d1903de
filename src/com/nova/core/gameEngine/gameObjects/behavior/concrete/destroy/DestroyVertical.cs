/*
 * Destroy behaviour that marks every accepted cell in the source column, including the source
 * cell, scanning Y from 0 to Height - 1; its type key is "verical".
 */
using com.nova.core.utils;


namespace com.nova.core.gameEngine.gameObjects.behavior.concrete.destroy
{
  class DestroyVertical : GOBDestroy
  {
    public DestroyVertical()
      : base("verical")
    {
    }

    protected override void Process()
    {
      for (int i = 0; i < _field.Height; ++i)
      {
        if (CheckItem(_pFrom.X, i))
        {
          this.AddDestroyItem(new Point(_pFrom.X, i));
        }
      }
    }

    public override object Clone()
    {
      DestroyVertical gbdClone = new DestroyVertical();
      gbdClone.Points = this.Points;
      return gbdClone;
    }
  }
}
