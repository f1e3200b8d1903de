/*
 * Builds one playable level from a level id and keeps its board, targets, move counts, colour list
 * and level number. Create drives a FieldBuilderContex to make and seed the board, then hands that
 * same board and the level contract to the shared scenario, swap, respawn and pour singletons. It
 * finishes by announcing the new level through EventEngine. Until Create has run, the board,
 * targets and colour fields are null, and the members that read them depend on it.
 */
using com.nova.core.gameEngine.events;
using com.nova.core.gameEngine.events.@field;
using com.nova.core.gameEngine.@field.destruction;
using com.nova.core.gameEngine.@field.fieldBuilders;
using com.nova.core.gameEngine.@field.targets;
using com.nova.core.gameEngine.flows;
using com.nova.core.gameEngine.gameEngineEvents;
using com.nova.core.gameEngine.gameObjects.individuals.composite;
using com.nova.core.gameEngine.gameObjects.individuals.covered;
using com.nova.core.gameEngine.gameObjects.individuals.tact;
using com.nova.core.gameEngine.match.destruction;
using com.nova.core.gameEngine.match.flows;
using ValviVik.com.nova.core.gameEngine.match.swap;
using com.nova.core.gameEngine.match;
using com.nova.core.gameEngine.pour;
using com.nova.core.gameEngine.pour.control.calculate.combo;
using com.nova.core.gameEngine.pour.control.calculate.marker;
using com.nova.core.gameEngine.pour.control.calculate.puzzleDrop;
using com.nova.core.gameEngine.pour.control.scenario;
using com.nova.core.gameEngine.pour.respawn;
using System.Collections.Generic;

namespace com.nova.core.gameEngine.field
{
    using gameEngine.field;

    public class FieldLevel
    {
        /// <summary>
        /// Taken from the builder strategy. The Targets property and the three pour singletons all
        /// get this same reference, while the creation event gets CloneTargets.
        /// </summary>
        private LevelTargets _targets;

        private Field _field;

        private int _movesStart;

        /// <summary>
        /// Starts equal to _movesStart and changes only through UpdateMoves.
        /// </summary>
        private int _movesCurr;

        /// <summary>
        /// The same list instance is handed to RespawnWork.StartLevel and returned by ColorInField.
        /// </summary>
        private List<string> _colorInField;

        private int _levelNum;

        #region pay
        /// <summary>
        /// Create resets both pay flags, to false and 0.
        /// </summary>
        public bool isPayOn;

        public int isFreePlayOn;

        public FieldLevel()
		{
		}
        #endregion
        #region Public methods
        /// <summary>
        /// The order matters. The board is built and seeded, colours are read from the seeded
        /// board, the pour and respawn singletons start with that board, then the reshuffle check
        /// runs, and the creation event is sent last. An idLevel that is not a number (the generated
        /// "rg<n>" boards) gets level number -1, as LevelScenarioWork.Play does.
        /// </summary>
        public bool Create(string idLevel)
		{
		    // After CreateField, the context supplies the builder (cells, size, contract,
		    // colours), the strategy's targets and the move count used below.
		    FieldBuilderContex fieldBuilderContex = new FieldBuilderContex();
		    fieldBuilderContex.CreateField(idLevel);
			
		    // The board is built straight from the builder's cells, width and height, before any
		    // random items are added.
		    _field = new Field(fieldBuilderContex.Builder.Cells, fieldBuilderContex.Builder.Width, fieldBuilderContex.Builder.Height);
		    if (_field == null)
            {
                com.nova.core.debug.Log.ErrorMsg("FieldLevel", "field is not created.");
                return false;
            }
            isPayOn = false;
            isFreePlayOn = 0;
            
		    fieldBuilderContex.CreateStartRandomItems(_field);

		    _colorInField = fieldBuilderContex.Builder.ColorInField(_field);
			_targets = fieldBuilderContex.FieldBuilderStrategy.LevelTargets;
            // Both counters get the builder's move count, so Moves equals MovesStart until
            // UpdateMoves is called.
            _movesStart = _movesCurr = fieldBuilderContex.MovesCount;
            // A numeric id such as "12" gives 12.
            if (!int.TryParse(idLevel, out _levelNum))
                _levelNum = -1;

            FlowSearchCompositeInField flowSearchComposite = new FlowSearchCompositeInField(_field);

            FlowSearchCoveredInField flowSearchCovered = new FlowSearchCoveredInField(_field);
            FlowTactSearchInField flowTactSearch = new FlowTactSearchInField(_field);

            // Receives the raw id string, not the parsed _levelNum.
            LevelScenarioWork.Instance.Play(idLevel);
            SwapWork.Instance.Init();
			RespawnWork.Instance.StartLevel(_field, fieldBuilderContex.Builder.LevelContract, _colorInField);
			// These three receive the live Targets object rather than a clone, together with the
			// same board and level contract given to RespawnWork.
			PuzzleDropPour.Instance.StartLevel(_field, fieldBuilderContex.Builder.LevelContract, Targets);
			MarkerPour.Instance.StartLevel(_field, fieldBuilderContex.Builder.LevelContract, Targets);
			LineComboPour.Instance.StartLevel(_field, fieldBuilderContex.Builder.LevelContract, Targets);
            // The msq sequence from the level contract is queued on PourManager.
            PourManager.Instance.AddSequence(fieldBuilderContex.Builder.LevelContract.msq);

            CheckReshuffle();
            // The event carries the starting move count, the targets via CloneTargets and the
            // board via Field.FieldClone, so listeners do not get the _targets reference.
            CreateFieldData createFieldData = new CreateFieldData(_movesStart, idLevel, _targets.CloneTargets,new Result(null,Field.FieldClone));
            FieldEvent fieldEvent = new FieldEvent(createFieldData, null);
            EventEngine.Instance.Dispatch(fieldEvent);
            return true;

        }        
        /// <summary>
        /// Runs FlowGetCombinations over the current board with its flag set to false, then starts
        /// a FlowReshuffle only when at least one combination is reported.
        /// </summary>
        void CheckReshuffle()
        {
            FlowGetCombinations flowGetCombinations = new FlowGetCombinations();
            flowGetCombinations.Init(Field, false);
            flowGetCombinations.Start();

            if (flowGetCombinations.Combinations.Count > 0)
            {
                FlowReshuffle flowReshuffle = new FlowReshuffle(false);
                flowReshuffle.Init(_field);
                flowReshuffle.Start();
            }
        }

        /// <summary>
        /// Update the moves.
        /// </summary>
        /// <param name="newMoves">New moves.</param>
        internal void UpdateMoves(int newMoves)
		{
            _movesCurr = newMoves;
		}
		
		/// <summary>
		/// Delegates to the board, so Create must have run first.
		/// </summary>
		public string Print()
		{
			return _field.Print();
		}
		
		public string PrintGetFieldForView()
        {
            return _field.GetFieldForView();
        }

        #endregion
        #region Properties

        public Field Field
		{
			get
			{
				return _field;
			}
		}

		public int MovesStart
		{
			get 
			{
				return _movesStart;
			}
		}
		
		public int Moves
		{
			get
			{
				return _movesCurr;
			}
		}

	    /// <summary>
	    /// Holds -1 when the id did not parse as an integer.
	    /// </summary>
	    public int LevelNum
	    {
            get { return _levelNum; }
	    }
		
		public LevelTargets Targets
		{
			get
			{
				return _targets;
			}
		}
		
		public List<string> ColorInField
		{
			get
			{
				return _colorInField;
			}
		}

        public object DispatchEvent
        {
            get; private set;
        }
		#endregion
	}
}
