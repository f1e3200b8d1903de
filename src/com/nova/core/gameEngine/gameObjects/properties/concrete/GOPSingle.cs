/*
 * Data-free flag property under the "single" key. Clone just creates another empty instance.
 */
using com.nova.core.gameEngine.commonEngine;

namespace com.nova.core.gameEngine.gameObjects.properties.concrete
{
	internal class GOPSingle : GOProperty
	{
		public GOPSingle(): base(GOPNames.SINGLE)
		{
		}
		#region Override METHODS
		public override object Clone ()
		{
			return new GOPSingle();
		}
		#endregion
	}
}
