/*
 * Collects the string keys that properties pass to the GOProperty constructor and that lookups
 * such as those in GOPProxy use to fetch them again.
 */
namespace com.nova.core.gameEngine.gameObjects.properties
{
	public class GOPNames
	{
		public const string BASE_PROPERTY = "baseProperty";
		public const string IN_COMBINATION = "inCombination";
	
		public const string COLOR = "color";
		public const string SWAP = "swap";
		public const string FREE_GRAVITATION = "freeGravitation";
		public const string INVISIBLE = "invisible";
		public const string STATIC = "staticItem";
		public const string LOCK_WAY = "lockWay";
		public const string SINGLE = "single";
		public const string LEVEL = "level";
		/// <summary>
		/// FlowMoveSpecRoot looks up "covered" and "composite" as literal strings, so it depends on
		/// these two values staying the same.
		/// </summary>
		public const string COMPOSITE = "composite";
		public const string COVERED = "covered";
	
		public const string MOVE_TACT = "moveTact";
		public const string MARKER = "marker";
	
		public GOPNames ()
		{
		}
	}
}
