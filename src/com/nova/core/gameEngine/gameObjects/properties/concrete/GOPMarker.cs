/*
 * Data-free flag property under "marker". ADD_TO_ID is the prefix GOPProxy.GetIdWithMarker puts
 * before a marked object's base id.
 */
using com.nova.core.gameEngine.commonEngine;

using com.nova.core.gameEngine.gameObjects.properties;

namespace com.nova.core.gameEngine.gameObjects.properties.concrete
{
	public class GOPMarker : GOProperty
	{
        public static string ADD_TO_ID = "m";

		public GOPMarker(): base(GOPNames.MARKER)
		{
		}
		#region Override_METHODS_OR PROPERTIES
		public override object Clone ()
		{
			return new GOPMarker();
		}
		#endregion
	}
}
