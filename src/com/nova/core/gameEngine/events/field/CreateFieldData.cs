/*
 * Event data sent when a field is created. It carries the FIELD_CREATE name, the move count, the
 * level id and the level targets, along with the field result. Print shows only the level id.
 */
using com.nova.core.events;
using com.nova.core.gameEngine.gameObjects;
using com.nova.core.utils;
using com.nova.core.gameEngine.@field;
using com.nova.core.gameEngine.@field.targets;

namespace com.nova.core.gameEngine.events.@field
{
    public class CreateFieldData : FieldEventData 
    {
        private int _moves;
        private string _levelId;
        private LevelTargets _levelTargets;
        public CreateFieldData(int moves, string levelId, LevelTargets levelTargets, Result result) : base(FieldEventName.FIELD_CREATE, result)
        {
            _moves = moves;
            _levelId = levelId;
            _levelTargets = levelTargets;
        }
		/// <summary>
		/// For level id 12 this produces the text "id: 12".
		/// </summary>
		public override string Print()
		{
			return "id: " + LevelId;
        }

        public int Moves
        {
            get { return _moves; }
        }
        public string LevelId
        {
            get { return _levelId; }
        }
        public LevelTargets LevelTargets
        {
            get
            {
                return _levelTargets;
            }
        }
    }
}
