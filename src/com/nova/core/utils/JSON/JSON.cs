/*
 * Turns JSON text into objects of a type chosen at run time through Newtonsoft.Json. The list
 * method parses the text once, picks an array, and passes each element back through the
 * single-object method.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace com.nova.core.utils.JSON
{
	internal class JSON
	{
		public JSON ()
		{
		}
		
		public static System.Object GetContractObject (System.Type className, string data)
		{	
			return JsonConvert.DeserializeObject(data, className);
		}
		
		public static List<System.Object> GetListContractObjects(System.Type className, string data, string arrName)
		{
			List<System.Object> lstResult = new List<System.Object>();
			JToken parseJSON = JToken.Parse(data); 
			JArray jsonSections = null;
			// A null arrName means the root itself must be an array; otherwise the cast throws.
			// With a name, a missing property gives null and the Count below throws.
			if (arrName == null) {
				 jsonSections = (JArray)parseJSON;			
			} else
				jsonSections = (JArray)parseJSON[arrName]; 
			for (int i = 0; i < jsonSections.Count; ++i)  { 
				// Each element is written back to a string and deserialized on its own, so every
				// item gets the same type.
				System.Object temp = GetContractObject(className, jsonSections[i].ToString());
				lstResult.Add(temp); 
			} 
			return lstResult;
		}
	}
}
