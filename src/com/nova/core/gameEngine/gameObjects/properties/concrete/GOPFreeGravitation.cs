/*
 * Flag property with no data, registered under "freeGravitation". Its presence on an object is the
 * only information it carries.
 */
using com.nova.core.gameEngine.commonEngine;

namespace com.nova.core.gameEngine.gameObjects.properties.concrete
{
	internal class GOPFreeGravitation : GOProperty
	{
		public GOPFreeGravitation(): base(GOPNames.FREE_GRAVITATION)
		{
		}
		#region Override_METHODS_OR PROPERTIES
		public override object Clone ()
		{
			return new GOPFreeGravitation();
		}
		#endregion
	}
}
