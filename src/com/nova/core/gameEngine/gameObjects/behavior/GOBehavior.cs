/*
 * Base behaviour that holds only a name. Subclasses override Clone so the copy keeps its concrete
 * type and state.
 */
using System;

namespace com.nova.core.gameEngine.gameObjects.behavior
{
  public class GOBehavior : ICloneable
  {
    private string _name;

    public GOBehavior(string name)
    {
      _name = name;
    }

    public string Name
    {
      get
      {
        return _name;
      }
    }

    public virtual object Clone()
    {
      return new GOBehavior(this.Name);
    }
  }
}
