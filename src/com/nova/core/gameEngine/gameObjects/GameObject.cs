/*
 * A game object made of base properties plus lists of named properties and behaviours. Lookups by
 * name scan linearly and return the first match. Clone builds a new object from a clone of the
 * base properties and a clone of each property and behaviour; the Uid is not carried over. Destroy
 * finds the destroy behaviour. Print prefers a level property, then a composite property, then the
 * base Id.
 */
using System;
using System.Collections.Generic;
using com.nova.core.gameEngine.gameObjects.behavior;
using com.nova.core.gameEngine.gameObjects.behavior.concrete.destroy;
using com.nova.core.gameEngine.gameObjects.properties;
using com.nova.core.gameEngine.gameObjects.properties.concrete;
using com.nova.core.events;
using com.nova.core.debug;

namespace com.nova.core.gameEngine.gameObjects
{
  public class GameObject : EventDispatcher, ICloneable, IPrint
  {
    /// <summary>
    /// Clone does not copy this, so a clone keeps uid 0 until it is set.
    /// </summary>
    private uint _uid;

    private GOBaseProperties _baseGOProperties;
    private List<GOProperty> _properties;
    private List<GOBehavior> _behavior;

    public GameObject(GOBaseProperties baseGOProperties)
    {
      _baseGOProperties = baseGOProperties;
      _properties = new List<GOProperty>();
      _behavior = new List<GOBehavior>();
    }

    /// <summary>
    /// Appends without checking for a duplicate name and always returns true. With two properties
    /// of one name, GetProperty returns the one added first.
    /// </summary>
    public bool AddProperty(GOProperty newProperty)
    {
      _properties.Add(newProperty);
      return true;
    }

    public void AddBehavior(GOBehavior behavior)
    {
      _behavior.Add(behavior);
    }

    public bool HasProperty(string propertyName)
    {
      return !(GetProperty(propertyName) == null);
    }

    /// <summary>
    /// Uses case-sensitive string.Equals and returns null when no property matches; HasProperty
    /// relies on that null.
    /// </summary>
    public GOProperty GetProperty(string propertyName)
    {
      for (int i = 0; i < Properties.Count; ++i)
      {
        if (Properties[i].Name.Equals(propertyName))
        {
          return Properties[i];
        }
      }
      return null;
    }

    public GOBehavior GetBehavior(string behaviorName)
    {
      for (int i = 0; i < _behavior.Count; ++i)
      {
        if (_behavior[i].Name.Equals(behaviorName))
        {
          return _behavior[i];
        }
      }
      return null;
    }

    /// <summary>
    /// Typed shortcut for Clone.
    /// </summary>
    public GameObject CloneGamObject
    {
      get
      {
        return (GameObject)this.Clone();
      }
    }

    public object Clone()
    {
      GameObject goClone = new GameObject((GOBaseProperties)BaseProperties.Clone());

      // Each property and behaviour is copied through its own Clone override, so what a copy keeps
      // depends on that override.
      for (int i = 0; i < Properties.Count; ++i)
      {
        goClone.AddProperty((GOProperty)Properties[i].Clone());
      }

      for (int j = 0; j < _behavior.Count; ++j)
      {
        goClone.AddBehavior((GOBehavior)_behavior[j].Clone());
      }
      return goClone;
    }

    public uint Uid
    {
      get
      {
        return _uid;
      }
      set
      {
        _uid = value;
      }
    }

    /// <summary>
    /// Unlike GetBehavior, this loop does not stop at a match, so with several destroy behaviours
    /// the last one is returned. It returns null when there are none. The cast requires any
    /// behaviour named "destroy" to be a GOBDestroy.
    /// </summary>
    public GOBDestroy Destroy()
    {
      GOBDestroy des = null;
      for (int i = 0; i < _behavior.Count; ++i)
      {
        if (_behavior[i].Name.Equals(GOBehaviorNames.DESTROY))
        {
          des = (GOBDestroy)_behavior[i];
        }
      }
      return des;
    }

    /// <summary>
    /// A level property wins over a composite property. An object with neither prints its base Id,
    /// such as "b3".
    /// </summary>
    public string Print()
    {
      GOProperty propLevel = GOPProxy.GetGOPLevel(this);
      if (propLevel != null)
      {
        return propLevel.Print();
      }
      GOProperty propComposite = GOPProxy.GetGOPComposite(this);
      if (propComposite != null)
      {
        return propComposite.Print();
      }
      return BaseProperties.Id;
    }

    public GOBaseProperties BaseProperties
    {
      get
      {
        return _baseGOProperties;
      }
    }

    /// <summary>
    /// Subclasses can read the list through this protected property; other code goes through
    /// GetProperty and HasProperty.
    /// </summary>
    protected List<GOProperty> Properties
    {
      get
      {
        return _properties;
      }
    }
  }
}
