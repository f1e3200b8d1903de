/*
 * Destroy behaviour that marks the cells within one step of the source, clamped to the field,
 * excluding the source itself. It also keeps a layer count that starts at 2 and drops by one with
 * each call to Destroy.
 */
using System;
using com.nova.core.utils;


namespace com.nova.core.gameEngine.gameObjects.behavior.concrete.destroy
{
  public class DestroySquare : GOBDestroy
  {
    private int _radius;
    private int _layer;

    public DestroySquare()
      : base("square")
    {
      _radius = 1;
      _layer = 2;
    }

    protected override void Process()
    {
      // With radius 1 at corner (0,0) on a field of at least 2x2, the box clamps to x 0..1 and y
      // 0..1. That gives three cells once the source is skipped.
      int xFrom = _pFrom.X - _radius;
      int xTo = _pFrom.X + _radius;
      int yFrom = _pFrom.Y - _radius;
      int yTo = _pFrom.Y + _radius;

      int x1 = (xFrom < 0) ? 0 : xFrom;
      int x2 = (xTo > (_field.Width - 1)) ? _field.Width - 1 : xTo;
      int y1 = (yFrom < 0) ? 0 : yFrom;
      int y2 = (yTo > (_field.Height - 1)) ? _field.Height - 1 : yTo;
      
      for (int i = x1; i <= x2; ++i)
      {
        for (int j = y1; j <= y2; ++j)
        {
          Point point = new Point(i, j);
          if (Point.Equals(_pFrom, point))
          {
            continue;
          }
          if (CheckItem(point.X, point.Y))
          {
            this.AddDestroyItem(point);
          }
        }
      }
    }

    public void Destroy()
    {
      // Each call lowers the layer by one; nothing holds it at zero.
      _layer--;
    }

    public override object Clone()
    {
      // The copy starts again at layer 2, not at this object's current layer.
      DestroySquare gbdClone = new DestroySquare();
      gbdClone.Points = this.Points;
      return gbdClone;
    }

    public int Layer
    {
      get
      {
        return _layer;
      }
    }
  }
}
