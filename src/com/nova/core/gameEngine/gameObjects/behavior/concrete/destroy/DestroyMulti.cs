/*
 * Destroy behaviour that marks every cell whose main element has the chosen colour.
 * InitColorObject can set the colour. If none is set when Process runs, one is drawn at random
 * from the colours in the current Match3 field and kept for later runs.
 */
using com.nova.core.gameEngine.gameObjects;
using com.nova.core.gameEngine.gameObjects.properties;
using com.nova.core.gameEngine.gameObjects.properties.concrete;
using com.nova.core.gameEngine.pour.control.scenario;
using com.nova.core.gameEngine.@field;
using com.nova.core.debug;
using com.nova.core.utils;


namespace com.nova.core.gameEngine.gameObjects.behavior.concrete.destroy
{
  public class DestroyMulti : GOBDestroy
  {
    private GOPColor _color;

    public DestroyMulti()
      : base("multi")
    {
      _color = null;
    }

    public void InitColorObject(GOProperty color)
    {
      // The cast requires a GOPColor; any other property type throws InvalidCastException.
      _color = (GOPColor)color;
    }

    protected override void Process()
    {
      if (_color == null)
      {
        _color = new GOPColor(NovaRandom.Instance.GetNumFromList(Game.Instance.Match3.FieldLevel.ColorInField));
      }

      GameObject go;
      GOPColor gopColor;
      for (int i = 0; i < _field.Width; i++)
      {
        for (int j = 0; j < _field.Height; j++)
        {
          go = _field.GetCell(i, j).GetMainElement();
          // Reads the "color" property directly and skips cells without it. The source cell is not
          // excluded.
          gopColor = (GOPColor)go.GetProperty("color");
          if (gopColor == null)
          {
            continue;
          }
          if (!gopColor.Color.Equals(_color.Color))
          {
            continue;
          }
          this.AddDestroyItem(new Point(i, j));
        }
      }
    }

    public override object Clone()
    {
      // The copy starts with no colour, so it draws its own on its first Process unless
      // InitColorObject is called.
      DestroyMulti gbdClone = new DestroyMulti();
      gbdClone.Points = this.Points;
      return gbdClone;
    }
  }
}
