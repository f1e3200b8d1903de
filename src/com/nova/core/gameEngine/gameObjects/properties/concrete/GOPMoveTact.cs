/*
 * Holds a step count. _lastMove starts at Step and Move resets it there. CanMove is true only
 * while _lastMove is zero.
 */
using com.nova.core.gameEngine.commonEngine;

namespace com.nova.core.gameEngine.gameObjects.properties.concrete
{
	public class GOPMoveTact : GOProperty
	{
		private int _step;
		private int _lastMove;

		public GOPMoveTact(int step): base(GOPNames.MOVE_TACT)
		{
			this._step = step;
			this._lastMove = this.Step;
		}

		public void Move()
		{
			this._lastMove = this.Step;
		}

		public bool CanMove
		{
			get
			{
				return this._lastMove == 0;
			}
		}

		#region Override_METHODS_OR PROPERTIES
		public override object Clone ()
		{
			// Only Step is copied, so the copy's LastMove restarts at Step.
			return new GOPMoveTact (this.Step);
		}
		#endregion

		#region Geters

		public int Step
		{
			get
			{
				return this._step;
			}
		}
		public int LastMove
		{
			get
			{
				return this._lastMove;
			}
		}
		#endregion
	}
}
