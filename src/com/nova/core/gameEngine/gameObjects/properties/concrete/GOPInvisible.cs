/*
 * Data-free flag property under the "invisible" key. Clone just creates another empty instance.
 */
using com.nova.core.gameEngine.commonEngine;

namespace com.nova.core.gameEngine.gameObjects.properties.concrete
{
	internal class GOPInvisible : GOProperty
	{
		public GOPInvisible():base( GOPNames.INVISIBLE )
		{
		}

		public override object Clone ()
		{
			return new GOPInvisible(  );
		}
	}
}
