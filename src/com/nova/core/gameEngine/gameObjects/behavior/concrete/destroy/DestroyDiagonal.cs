/*
 * Destroy behaviour that marks cells on both diagonals through the source cell, walking outward in
 * four directions. Each walk's length is the smaller of the distances to the two edges it
 * approaches, so it stops at the field border. The source cell itself is not included.
 */
using com.nova.core.utils;

namespace com.nova.core.gameEngine.gameObjects.behavior.concrete.destroy
{
  public class DestroyDiagonal : GOBDestroy
  {
    public DestroyDiagonal() : base("diagonal")
    {
    }

    protected override void Process()
    {
      int x = _pFrom.X;
      int y = _pFrom.Y;
      // The up-left walk length is min(Left, Up). From (2,1) that is one step, reaching (1,0).
      int max = (Left > Up) ? Up : Left;

      for (int i = 0; i < max; ++i)
      {
        x--;
        y--;
        if (CheckItem(x, y))
        {
          this.AddDestroyItem(new Point(x, y));
        }
      }

      x = _pFrom.X;
      y = _pFrom.Y;
      // Up-right walk: on a width 8 field at (5,3), Right is 2 and Up is 3, so two steps reach
      // (6,2) and (7,1).
      max = (Right > Up) ? Up : Right;
      for (int i = 0; i < max; ++i)
      {
        x++;
        y--;
        if (CheckItem(x, y))
        {
          this.AddDestroyItem(new Point(x, y));
        }
      }

      x = _pFrom.X;
      y = _pFrom.Y;
      max = (Left > Down) ? Down : Left;
      for (int i = 0; i < max; ++i)
      {
        x--;
        y++;
        if (CheckItem(x, y))
        {
          this.AddDestroyItem(new Point(x, y));
        }
      }

      x = _pFrom.X;
      y = _pFrom.Y;
      max = (Right > Down) ? Down : Right;
      for (int i = 0; i < max; ++i)
      {
        x++;
        y++;
        if (CheckItem(x, y))
        {
          this.AddDestroyItem(new Point(x, y));
        }
      }
    }


    private int Left
    {
      get
      {
        return _pFrom.X;
      }
    }
    private int Up
    {
      get
      {
        return _pFrom.Y;
      }
    }
    /// <summary>
    /// Distance to the right edge; on a width 8 field, X = 5 gives 2.
    /// </summary>
    private int Right
    {
      get
      {
        return _field.Width - 1 - _pFrom.X;
      }
    }
    private int Down
    {
      get
      {
        return _field.Height - 1 - _pFrom.Y;
      }
    }

    public override object Clone()
    {
      DestroyDiagonal gbdClone = new DestroyDiagonal();
      gbdClone.Points = this.Points;
      return gbdClone;
    }
  }
}
