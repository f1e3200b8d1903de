/*
 * Starts a level and routes outside requests to the engine's subsystems. Start looks the level up
 * in the storage owned by GameEngineManager, builds the field and hooks the game ticks.
 * ExternalInteraction then switches on the interaction's action string and hands the request to
 * swap handling, field generation, move changes, game end, or booster use and insertion, casting
 * it to the matching concrete type where needed. AddFrontController passes the event callback to
 * the EventEngine singleton.
 */
using System;
using com.nova.core.gameEngine.@field;
using com.nova.core.gameEngine.commonEngine.combinations;
using com.nova.core.gameEngine.commonEngine.level;
using com.nova.core.events;
using ValviVik;
using ValviVik.com.nova.core.gameEngine.match.swap;
using com.nova.core.gameEngine.gameEngineEvents;

using com.nova.core.gameEngine.commonEngine;
using com.nova.core.gameEngine.history;
using com.nova.core.gameEngine.externalInteraction;
using com.nova.core.gameEngine.flows;
using com.nova.core.debug;

namespace com.nova.core.gameEngine.commonEngine
{
    public class GameEngine
    {
        private HistoryStorage _history;
        protected FieldLevel _fieldLevel;
        protected Combinations _combinations;
        protected EventDispatcher _eventDispatcher;

        public GameEngine()
        {
            _fieldLevel = new FieldLevel();
            _eventDispatcher = new EventDispatcher();
        }
        public virtual void Init()
        {
        }
        /// <summary>
        /// Returns false without touching the field when the id is unknown. Otherwise the field is
        /// created from the stored level's id, and only then does tick capture start.
        /// </summary>
        public virtual bool Start(string id)
        {
            Level level = LevelStorage.GetLevelById(id);
            if (level == null)
            {
                return false;
            }
            FieldLevel.Create(level.Id);
            // захват тиков игры
            TactManager.Instance.Init();
            return true;
        }
        public virtual bool ExternalInteraction(Interaction interaction)
        {
            bool retVal = false;
            // The getCombinations and changeMoves cases cast the interaction to a concrete type,
            // so an interaction of another type with those action strings throws
            // InvalidCastException.
            switch (interaction.Action)
            {
                case "swap":
                    return SwapWork.Instance.Swap(interaction);
                case "getCombinations":
                    FlowGenerateField generateField = new FlowGenerateField();
                    return generateField.Generate((GenerateField)interaction);

                // The paid flag is set only on success, but the free-play flag is copied from the
                // request's Type even when setting moves failed.
                case "changeMoves":
                    FlowChangeMoves changeMoves = new FlowChangeMoves(0);
                    retVal = changeMoves.SetMoves(((ChangeMoves)interaction).Moves);
                    if (retVal){
                        FieldLevel.isPayOn = true;
                    }
                    FieldLevel.isFreePlayOn = ((ChangeMoves)interaction).Type;
                    return retVal;
                // endGame finishes swaps and the level scenario, then falls out of the switch and
                // returns false.
                case "endGame":
                    SwapWork.Instance.Finish();
                    com.nova.core.gameEngine.pour.control.scenario.LevelScenarioWork.Instance.EndGame();
                    break;
                // Swap handling is re-initialised only after a booster was actually used.
                case "useBooster":
                    retVal = boosters.BoosterWork.Instance.UseBoost(interaction);
                    if (retVal)
                    {
                        SwapWork.Instance.Init();
                    }
                    return retVal;
                case "insertBooster":
                    retVal = boosters.BoosterWork.Instance.InsertBoost(interaction);
                    return retVal;
            }
            return false;
        }

        /// <summary>
        /// Returns false even though the callback has been stored.
        /// </summary>
        public virtual bool AddFrontController(Action<Event> frontController)
        {
            EventEngine.Instance.InitFrontController(frontController);
            return false;
        }

        public FieldLevel FieldLevel
        {
            get 
            {
                return _fieldLevel;
            }
        }
        public LevelStorage LevelStorage
        {
            get { return GameEngineManager.Instance.LevelStorage; }
        }
        public Combinations Combinations
        {
            get
            {
                return _combinations;
            }
        }
    }
}
