/*
 * String constants naming field events. They are passed to event data constructors and become the
 * event name that FieldEvent sends. Several, such as swap and changeMoves, equal action strings
 * GameEngine switches on, but useBoost differs from useBooster.
 */
namespace com.nova.core.gameEngine.events.@field
{
    public class FieldEventName
    {
        public FieldEventName()
        {
        }

        public const string FIELD_CREATE = "fieldCreate";
        public const string DESTROY_ELEMENTS = "destroyElements";
        public const string DROP = "drop";
        public const string POUR = "pour";
        public const string DESTRUCTION = "destruction";
        public const string SWAP = "swap";
        public const string CONVERSION = "conversion";
        public const string EFFECT = "effect";
        public const string RESHUFFLE = "reshuffle";

        public const string MOVE_TACT = "moveTact";
        public const string CHANGE_MOVES = "changeMoves";
        public const string END_GAME = "endGame";
        public const string HELP = "help";
        public const string USE_BOOST = "useBoost";
        public const string INSERT_BOOST = "insertBoost";
        
        
    }
}
