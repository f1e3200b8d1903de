/*
 * Chooses and runs a field builder strategy for a level. CreateField loads the level by id, picks
 * FieldBuilderStrategyDirectly when the level's buildStrategy flag is set and
 * FieldBuilderStrategyReverce otherwise, and lets the strategy build cells and targets.
 * CreateStartRandomItems, MovesCount and the strategy getters depend on a CreateField call that
 * has succeeded.
 */
using com.nova.core.gameEngine.commonEngine.level;

namespace com.nova.core.gameEngine.field.fieldBuilders
{
	class FieldBuilderContex
	{
        FieldBuilderStrategy _fbs;
        Level _level;

		public FieldBuilderContex()
		{

		}

        public bool CreateField(string levelId)
        {
             
            this._level = (Level)this.getLevel(levelId);       
            if ( this._level == null ) {
				return false;
			}
            if (!this.CreateStrategy( this._level ) ) {
                return false;
            }
            
            this.Builder.Create(this._level);

            return true;
        }

        public void CreateStartRandomItems(Field field)
        {
            // Uses the spi percentages of the level stored by the last CreateField call.
            this._fbs.CreateStartRandomItems(field, this._level.LevelStruct.spi);
        }

        
		private bool CreateStrategy(Level level) {
            
            if ( level.LevelStruct.buildStrategy )
            {
                this._fbs = new FieldBuilderStrategyDirectly();
            }
            else
            {
                this._fbs = new FieldBuilderStrategyReverce();
            }
			return true;
		}
        
        public FieldBuilderStrategy FieldBuilderStrategy
        {
            get { return this._fbs; }
        }


        public int MovesCount
        {
            get { return this._fbs.Moves; }
        }

        /// <summary>
        /// Returns the same strategy object as FieldBuilderStrategy.
        /// </summary>
        public FieldBuilderStrategy Builder {
            get { return this._fbs; }
        }

        private object getLevel(string levelId) {
            return GameEngineManager.Instance.LevelStorage.GetLevelById(levelId);
        }        
    }
}
