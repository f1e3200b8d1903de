/*
 * Static shortcuts that fetch a named property from a GameObject and cast it to its concrete type.
 * It also has a few colour and marker checks built on those lookups.
 */
using com.nova.core.gameEngine.gameObjects.properties.concrete;
using com.nova.core.gameEngine.gameObjects.properties;

namespace com.nova.core.gameEngine.gameObjects.properties
{
	public class GOPProxy
	{
		public GOPProxy ()
		{
		}
		/// <summary>
		/// Each getter casts directly. A property stored under the key with another type throws
		/// InvalidCastException, while a null lookup result casts to null.
		/// </summary>
		public static GOPMoveTact GetGOPMoveTact(GameObject gameObject)
		{
			return (GOPMoveTact)gameObject.GetProperty (GOPNames.MOVE_TACT);
		}

		public static GOPLevel GetGOPLevel(GameObject gameObject)
		{
			return (GOPLevel)gameObject.GetProperty( GOPNames.LEVEL );
		}

		public static GOPComposite GetGOPComposite(GameObject gameObject)
		{
			return (GOPComposite)gameObject.GetProperty( GOPNames.COMPOSITE );
		}
		public static GOPCovered GetGOPCovered(GameObject gameObject)
		{
			return (GOPCovered)gameObject.GetProperty( GOPNames.COVERED );
		}

		public static GOPColor GetGOPColor(GameObject gameObject)
		{
			return (GOPColor)gameObject.GetProperty (GOPNames.COLOR);
		}
		
		/// <summary>
		/// True only when the object has a colour property whose value is "0". A missing colour
		/// property gives false.
		/// </summary>
		public static bool IsRandom(GameObject gameObject)
		{
			GOPColor gopc = GOPProxy.GetGOPColor (gameObject);
			if (gopc == null) {
				return false;		
			}
			return gopc.Color == "0";
		}	
		/// <summary>
		/// Returns null both for a null object and for an object without colour, so callers cannot
		/// tell these cases apart.
		/// </summary>
		public static string GetColorByObject(GameObject gameObject)
		{
			if (gameObject == null) {
				return null;
			}
			GOPColor gopc = GOPProxy.GetGOPColor (gameObject);
			if (gopc == null) {
				return null;		
			}
			return gopc.Color;
		}
	
		public static GOPInCombination GetGOPInCombination(GameObject gameObject)
		{
			return (GOPInCombination)gameObject.GetProperty (GOPNames.IN_COMBINATION);
		}

		/// <summary>
		/// Puts GOPMarker.ADD_TO_ID ("m") in front of the base id, so base id "a3" gives "ma3".
		/// Returns null when the object is null or has no marker property.
		/// </summary>
		public static string GetIdWithMarker( GameObject gameObject )
		{
			if( gameObject == null )
				return null;
			
			if( !gameObject.HasProperty( GOPNames.MARKER ) )
				return null;
			
			return GOPMarker.ADD_TO_ID + gameObject.BaseProperties.Id;
		}
		public static bool IsObjWithMarker( GameObject gameObject )
		{
			if( gameObject == null )
				return false;
			
			if( !gameObject.HasProperty( GOPNames.MARKER ) )
				return false;
			
			return true;
		}
	}
}
