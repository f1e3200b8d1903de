/*
 * Copies a destruction-pattern result, including both fields, the pattern name and every position,
 * and adds a combo position.
 */
namespace com.nova.core.gameEngine.events.@field.destruction
{
    public class ResultConversion : ResultDestructionPattern
    {
        private GameObjectPosition _combo;
        public ResultConversion(ResultDestructionPattern rd, GameObjectPosition combo) : base(rd.FieldBefore, rd.FieldAfter, rd.PatternName)
        {
            _combo = combo;
            // Positions go through AddGameObject, so any subclass override applies to them.
            for (int i = 0; i < rd.GameObjectPositions.Count; i++)
            {
                AddGameObject(rd.GameObjectPositions[i]);
            }
        }

        #region member of class

        public GameObjectPosition Combo
        {
            get { return _combo; }
        }


        #endregion
    }
}
