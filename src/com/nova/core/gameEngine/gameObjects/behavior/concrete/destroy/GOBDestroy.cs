/*
 * Base destroy behaviour. Start stores the field and source point, clears the previous result and
 * runs Process, which subclasses override to choose cells; the base version marks only a copy of
 * the source. Start returns the same list instance every time and the next Start clears it, so a
 * caller that needs an earlier result must copy it first.
 */
using System.Collections.Generic;

using com.nova.core.gameEngine.@field;
using com.nova.core.gameEngine.match.destruction;
using com.nova.core.utils;


namespace com.nova.core.gameEngine.gameObjects.behavior.concrete.destroy
{
  // Жесткий типизм для функции clone
  public class GOBDestroy : GOBehavior
  {
    private string _destroyType;
    private List<Point> _destroyItems;
    /// <summary>
    /// Set once: after it becomes non-zero, the setter ignores further assignments. Setting 10 and
    /// then 20 keeps 10.
    /// </summary>
    private int _points;
    protected Field _field;
    protected Point _pFrom;

    public GOBDestroy( string destroyType = "simple" )
      : base( GOBehaviorNames.DESTROY )
    {
      _destroyType = destroyType;
      _destroyItems = new List<Point>();
    }

    public List<Point> Start(Field field, Point pFrom)
    {
      _field = field;
      _pFrom = pFrom;
      _destroyItems.Clear();
      this.Process();
      return _destroyItems;
    }

    protected virtual void Process()
    {
      // Adds directly, skipping CheckItem, so the source is listed whatever its id.
      _destroyItems.Add((Point)_pFrom.Clone());
    }

    /// <summary>
    /// Rejects cells whose main element Id is "I", "H" or "S"; every other id, including "e", can
    /// be destroyed.
    /// </summary>
    protected bool CheckItem(int x, int y)
    {
      gameEngine.field.Cell cell = _field.GetCell(x, y);
      GameObject go = cell.GetMainElement();

      switch (go.BaseProperties.Id)
      {
        case GOIds.EMPTY_OBJECT_I:
        case GOIds.EMPTY_OBJECT_H:
        case "S":
          return false;
        default:
          return true;
      }
    }

    public override object Clone()
    {
      // The copy is always of type "simple" and keeps only the points; subclasses override this to
      // keep their own type.
      GOBDestroy gbdClone = new GOBDestroy("simple");
      gbdClone.Points = this.Points;
      return gbdClone;
    }

    protected void AddDestroyItem(Point p)
    {
      // Every subclass adds cells through this check, so none of them can add an "I", "H" or "S"
      // cell.
      if (!this.CheckItem(p.X, p.Y))
      {
        return;
      }
      _destroyItems.Add(p);
    }

    public List<Point> DestroyItems
    {
      get
      {
        return _destroyItems;
      }
    }

    public string Type
    {
      get
      {
        return _destroyType;
      }
    }

    public int Points
    {
      get
      {
        return _points;
      }
      set
      {
        if (_points != 0)
        {
          return;
        }
        _points = value;
      }
    }
  }
}
