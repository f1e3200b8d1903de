/*
 * Data-free flag property under the "lockWay" key. Clone just creates another empty instance.
 */
using com.nova.core.gameEngine.commonEngine;

namespace com.nova.core.gameEngine.gameObjects.properties.concrete
{
	internal class GOPLockWay : GOProperty
	{
		public GOPLockWay(): base(GOPNames.LOCK_WAY)
		{
		}
		#region Override_METHODS_OR PROPERTIES
		public override object Clone ()
		{
			return new GOPLockWay();
		}
		#endregion
	}
}
