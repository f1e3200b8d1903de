/*
 * Data-free flag property registered under the "staticItem" key. Clone just creates another empty
 * instance.
 */
using com.nova.core.gameEngine.commonEngine;

namespace com.nova.core.gameEngine.gameObjects.properties.concrete
{
	internal class GOPStatic : GOProperty
	{
		public GOPStatic(): base(GOPNames.STATIC)
		{
		}
		#region Override METHODS
		public override object Clone ()
		{
			return new GOPStatic();
		}
		#endregion
	}
}
