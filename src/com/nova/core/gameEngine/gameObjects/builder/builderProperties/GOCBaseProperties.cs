/*
 * Create writes the name of each top-level property of the given JSON object to the console and
 * returns null, not a GOBaseProperties. GetContractObject deserializes a string into the given
 * type through Json.NET.
 */
using com.nova.core.gameEngine.gameObjects.properties;

namespace com.nova.core.gameEngine.gameObjects.builder.builderProperties
{
  class GOCBaseProperties
  {
    public GOCBaseProperties()
    {
    }

    public GOBaseProperties Create(Newtonsoft.Json.Linq.JObject obj)
    {
      foreach (Newtonsoft.Json.Linq.JProperty property in obj.Properties())
      {
        System.Console.WriteLine(property.Name);
      }

      return null;
    }

    private object GetContractObject(System.Type className, string str)
    {
      return Newtonsoft.Json.JsonConvert.DeserializeObject(str, className);
    }
  }
}
