/*
 * Base type for requests sent into the game engine, identified only by an action string fixed at
 * construction.
 */
namespace com.nova.core.gameEngine.externalInteraction
{
    public class Interaction
    {
        public const string INTERACT_SWAP = "swap";
        public const string INTERACT_GET_COMBINATIONS = "getCombinations";
        /// <summary>
        /// This is the same string as INTERACT_GET_COMBINATIONS, so checking Action cannot tell
        /// these two requests apart.
        /// </summary>
        public const string GENERATE_FIELD = "getCombinations";
        public const string CHANGE_MOVES = "changeMoves";
        public const string INTERECT_END_GAME = "endGame";
        public const string USE_BOOSTER = "useBooster";
        public const string INSERT_BOOSTER = "insertBooster";

        private string _action;

        public Interaction(string action)
        {
            _action = action;
        }

        public string Action
        {
            get{return _action;}
        }
    }
}
