/*
 * Result types produced by a swap. ResultSwap holds a status string, and its balance and dispatch
 * flags tell FlowSwap whether to rebalance and whether to dispatch destruction events. The
 * subclasses cover a combo-with-combo swap, a rejected swap, and a multi swap that carries its own
 * destruction results.
 */
using System.Collections.Generic;

using com.nova.core.utils;
using com.nova.core.gameEngine.match.swap.swapCombo;
using com.nova.core.gameEngine.events.field;
using com.nova.core.gameEngine.events.field.destruction;
using com.nova.core.gameEngine.@field;
using com.nova.core.gameEngine.@field.destruction;

namespace com.nova.core.gameEngine.match.match3Events.events
{
	public class ResultSwap : com.nova.core.gameEngine.events.field.Result
	{
		private string _status;

		public bool balance;
		public bool dispatch;

		public ResultSwap (Field before, Field after, string status = SwapStatus.COMPLETE) : base(before, after)
		{
			_status = status;
		}

		public override string Print ()
		{
			string s = Status;
			// Reads positions 0 and 1, so at least two GameObjectPositions must be present.
			s += "; " + GameObjectPositions [0].Point.Print ();
			s += ", " + GameObjectPositions [1].Point.Print ();
			return s;
		}

		/// <summary>
		/// Does nothing in the base; ResultSwapMulti overrides it to send its stored destruction
		/// results.
		/// </summary>
		public virtual void DispatchEventDestruction()
		{

		}
		public string Status { get { return _status; } }
		public bool Complete  { get { return Status ==  SwapStatus.COMPLETE; } }
	}

	public class ResultSwapComboCombo : ResultSwap
	{
		private SwapCombo _swapCombo;

		/// <summary>
		/// The base status is COMPLETE whatever status is passed. No destruction dispatch is
		/// requested, but rebalancing is.
		/// </summary>
		public ResultSwapComboCombo (Field before, Field after, string status = SwapStatus.COMPLETE) : base (before, after, SwapStatus.COMPLETE)
		{
			dispatch = false;
			balance = true;
		}

		internal void InitSwapCombo(SwapCombo sc)
		{
			_swapCombo = sc;
		}

		/// <summary>
		/// Requires InitSwapCombo to have been called, since it starts the stored SwapCombo.
		/// </summary>
		internal void Swap()
		{
			_swapCombo.Start ();
		}
	}

	public class ResultSwapIncorrect : ResultSwap
	{
		private string _statusPoint1;
		private string _statusPoint2;

		/// <summary>
		/// Uses one field as both before and after because a rejected swap leaves the board
		/// unchanged. Both point statuses start as "normal", matching SwapStatus.NORMAL.
		/// </summary>
		public ResultSwapIncorrect (Field field, string status = SwapStatus.INCORRECT) : base(field, field, status)
		{
			StatusPoint1 = StatusPoint2 = "normal";
		}

		public override string Print ()
		{
			string s = base.Print () + "; ";
			s += StatusPoint1 + ", " + StatusPoint2;
			return s;
		}

		public string StatusPoint1 {
			get {
				return _statusPoint1;
			}
			set {
				_statusPoint1 = value;
			}
		}

		public string StatusPoint2 {
			get {
				return _statusPoint2;
			}
			set {
				_statusPoint2 = value;
			}
		}
	}

	public class ResultSwapMulti : ResultSwap
	{
		private List<ResultDestruction> _rdl = new List<ResultDestruction> ();

		public ResultSwapMulti (Field before, Field after, string status = SwapStatus.COMPLETE) : base(before, after, SwapStatus.COMPLETE)
		{
			balance = true;
			dispatch = true;
		}

		public void AddDestructionItems(List<ResultDestruction> rdl)
		{
			// Replaces the stored list rather than appending to it.
			_rdl = rdl;
		}

		public override void DispatchEventDestruction ()
		{
			com.nova.core.gameEngine.@field.destruction.FlowDestructionConversion.DispatchEventDestruction (_rdl, new List<Point> ());
		}
	}
}
