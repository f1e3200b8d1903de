/*
 * Data-free flag property under the "swap" key. SWAP_WITH_ANY holds the tag "any" for swap rules.
 */
using com.nova.core.gameEngine.commonEngine;

namespace com.nova.core.gameEngine.gameObjects.properties.concrete
{
	internal class GOPSwap : GOProperty
	{
		public static readonly string SWAP_WITH_ANY = "any";
		public GOPSwap(): base(GOPNames.SWAP)
		{
		}
		#region Override METHODS
		public override object Clone ()
		{
			return new GOPSwap();
		}
		#endregion
	}
}
