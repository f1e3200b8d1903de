/*
 * Parameter holders for FlowSearchDestroyPourMatch.Start: swap points, a pre-search balance flag,
 * and whether the tact is freed at the end.
 */
using com.nova.core.utils;

namespace com.nova.core.gameEngine.match.flows
{
	public class DestructionParams
	{
		public Point p1;
		public Point p2;
	}

	public class FSDPMParams
	{
		public DestructionParams dp;
		public bool mustBalance;
		public bool sendEventTactEnd = true;
	}
}
