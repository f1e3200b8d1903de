/*
 * Interaction named changeMoves that carries a move count and an integer type. Both are zero until
 * set through SetMoves and SetType, and this class does not interpret the type value.
 */
namespace com.nova.core.gameEngine.externalInteraction
{
    public class ChangeMoves : Interaction
    {
        private int _moves;
        private int _type;

        public ChangeMoves() : base("changeMoves")
        {
            _moves = 0;
            _type = 0;
        }

        public void SetMoves(int moves)
        {
            _moves = moves;
        }

        public void SetType(int type)
        {
            _type = type;
        }

        public int Type
        {
            get { return _type; }
        }

        public int Moves
        {
            get { return _moves; }
        }
    }
}
