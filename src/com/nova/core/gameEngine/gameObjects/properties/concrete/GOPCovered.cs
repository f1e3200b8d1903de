/*
 * Marks a covering object and names in Target the id it goes with. FlowMoveSpecRoot moves a
 * composite part onto a cell only if that cell contains an object with this id.
 */
using com.nova.core.gameEngine.commonEngine;
using com.nova.core.gameEngine.gameObjects.properties.concrete;

namespace com.nova.core.gameEngine.gameObjects.properties.concrete
{
	public class GOPCovered : GOProperty
	{
		private string _target;

		public GOPCovered(string target): base(GOPNames.COVERED)
		{
			this._target = target;
		}

		public string Target 
		{ 
			get 
			{
				return this._target;
			} 
		}

		#region Override_METHODS_OR PROPERTIES

		public override object Clone ()
		{
			return new GOPCovered( this._target );
		}
		#endregion
	}
}
