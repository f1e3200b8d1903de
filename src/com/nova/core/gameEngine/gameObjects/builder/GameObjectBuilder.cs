/*
 * Singleton, created on first use, that holds a Factory of game objects. AddConfig parses the
 * "objects" list of a JSON config into GOContract entries and hands them to the factory.
 * GetGameObject and GetRandomObject then ask that same factory for objects by id or at random.
 */
using com.nova.core.gameEngine.gameObjects.builder.concreteBuilder;
using System.Collections.Generic;
using com.nova.core.utils.JSON;
using com.nova.core.dataContract.gameEngine.gameObjects;
using com.nova.core.gameEngine.gameObjects.properties.concrete;
using System;
using com.nova.core.debug;
using Newtonsoft.Json;
using com.nova.core.dataContract.gameEngine;
using Newtonsoft.Json.Linq;
using com.nova.core.gameEngine.pour.control.scenario;

namespace com.nova.core.gameEngine.gameObjects.builder
{
  public class GameObjectBuilder
  {
    /// <summary>
    /// Seeded once per process from the current millisecond (0 to 999).
    /// </summary>
    public static readonly System.Random random = new System.Random(DateTime.Now.Millisecond);
    /// <summary>
    /// Counter that SetUid assigns and then increments, so ids start at 0 and rise by one per
    /// object it stamps.
    /// </summary>
    private static uint _gameObject = 0;

    /// <summary>
    /// Created on the first read of Instance and reused after that.
    /// </summary>
    private static GameObjectBuilder _instance;
    private Factory _factory;

    private GameObjectBuilder()
    {
      _factory = new Factory();
    }

    public static GameObjectBuilder Instance
    {
      get
      {
        if (_instance == null)
        {
          _instance = new GameObjectBuilder();
        }
        return _instance;
      }
    }

    public GameObject GetGameObject(string goId)
    {
      // Uppercase "E" is treated as the temporary empty id "e" before the factory lookup.
      if (goId == "E")
      {
        goId = "e";
      }
      return _factory.GetGameObject(goId);
    }

    public void AddConfig(string data)
    {
      List<object> list = 
        JSON.GetListContractObjects(typeof(GOContract), data, "objects");

      List<GOContract> ll = new List<GOContract>();
      for (int i = 0; i < list.Count; ++i)
      {
        ll.Add((GOContract)list[i]);
      }
      _factory.CreateObjects(ll);
      

    }

    public GameObject GetRandomObject(bool ballOnly)
    {
      // ballOnly passes type "b" to the factory; otherwise the type passed is null.
      string goType = ballOnly ? "b" : null;
      return _factory.GetRandomGameObjectByType( goType );
    }

    private void SetUid(GameObject go)
    {
      go.Uid = _gameObject;
      _gameObject++;
    }
  }
}
