/*
 * Builds small boards through Engine.StartTestLevel and checks the engine's rule events. These are
 * endGame win or movesEnd after one swap, which cells a destruction hits, what each destroying
 * booster clears, and where InsertBooster puts a special piece. SwapInto23 starts a board, sets
 * the moves left with a ChangeMoves interaction, drops the events so far and returns those of the
 * swap of (2,3) and (2,4).
 */
using System.Linq;
using com.nova.core.events;
using com.nova.core.gameEngine.boosters.concrete;
using com.nova.core.gameEngine.events.field.boost;
using com.nova.core.gameEngine.events.field.destruction;
using com.nova.core.gameEngine.events.field.endGame;
using com.nova.core.gameEngine.externalInteraction;
using com.nova.core.utils;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The engine rules the board tests rest on, on small boards: colours 2-5 make no line, the
    /// colour-1 balls make the one the swap of (2,3) and (2,4) completes.
    /// </summary>
    public class EngineRulesTests
    {
        /// <summary>
        /// Each row string is six cells, one ball per digit. Below has its 1 at x 2, so swapping it
        /// up into a row starting 1 1 makes 1 1 1 at x 0-2.
        /// </summary>
        const string Even = "234523", Odd = "452345", Below = "231523";

        static Event[] SwapInto23(int moves, string targets, params string[] rows)
        {
            Engine.StartTestLevel("20", targets, rows);
            // With fewer moves than its scenario has stages, a level's last pour divides by zero: the moves left are set instead.
            var changeMoves = new ChangeMoves();
            changeMoves.SetMoves(moves);
            Engine.Send(changeMoves);
            // Take discards the start's and the moves change's events, so only the swap's events
            // are returned.
            Engine.Take();
            Engine.Send(new SwapUser(2, 3, 2, 4));
            return Engine.Take().ToArray();
        }

        [Fact]
        public void TargetsReachingZeroSendEndGameWin()
        {
            // Three b1 destroyed meet the b1:3 target, so endGame reports win, and changeMoves
            // still comes last.
            Event[] events = SwapInto23(20, "\"b1\":3", Even, Odd, Even, "112345", Below, Odd);

            Assert.Equal("win", ((EndGameEventData)events.Single(e => e.EventName == "endGame").EventData).Status);
            Assert.Equal("changeMoves", events.Last().EventName);
        }

        [Fact]
        public void MovesReachingZeroSendEndGameMovesEnd()
        {
            // With one move and a target of four, three b1 go and one remains as the moves reach
            // zero: changeMoves, then endGame movesEnd, after which any swap is refused.
            Event[] events = SwapInto23(1, "\"b1\":4", Even, Odd, Even, "112345", Below, Odd);

            Assert.Equal(new[] { "changeMoves", "endGame" }, events.Skip(events.Length - 2).Select(e => e.EventName));
            Assert.Equal("movesEnd", ((EndGameEventData)events.Last().EventData).Status);
            Assert.False(Engine.Send(new SwapUser(0, 0, 1, 0)));
        }

        [Fact]
        public void ALineReachedByADiagonalAndAVerticalShiftIsDestroyedInItsOwnCells()
        {
            // The swap makes row 3's 1 1 1 at x 1-3, in a group of six that also holds (0,1), (0,2) and (1,2).
            Event[] events = SwapInto23(20, "\"b1\":9", Even, "134523", "112345", "214123", "451345", Even);

            // Only the three cells of the line are destroyed, even though (0,1), (0,2) and (1,2)
            // touch it; sorting the points makes the check independent of the engine's order.
            var destruction = (DestructEventData)events.First(e => e.EventName == "destruction").EventData;
            var hit = destruction.Results.OfType<ResultDestruction>().SelectMany(r => r.GameObjectDestruction).Select(d => (d.Point.X, d.Point.Y));
            Assert.Equal(new[] { (1, 3), (2, 3), (3, 3) }, hit.OrderBy(p => p));
        }

        [Theory]
        [InlineData("point", 1)]
        [InlineData("row", 6)]
        [InlineData("column", 6)]
        [InlineData("shredder", 36)]
        public void BoostersDestroyTheirCellsAndTheBoardIsRefilled(string booster, int cells)
        {
            // The board has no line and no targets, so each booster's own destruction is all that
            // happens.
            Engine.StartTestLevel("20", "", Even, Odd, Even, Odd, Even, Odd);
            // point hits (2,3), row clears row 3, column clears column 2, and shredder clears the
            // whole 6x6 board, giving 1, 6, 6 and 36 cells.
            BoosterInteraction interaction = booster == "point" ? new BoosterDestroyPoint(new Point(2, 3))
                : booster == "row" ? new BoosterHorizontal(3) : booster == "column" ? new BoosterVertical(2) : (BoosterInteraction)new BoosterShredder();

            Assert.True(Engine.Send(interaction));

            Event[] events = Engine.Take().ToArray();
            Assert.Equal("useBoost", events[0].EventName);
            var hit = ((ResultUseBoost)((BoostEventData)events[0].EventData).Results[0]).GameObjectDestruction.Select(d => d.Point).ToList();
            Assert.Equal(cells, hit.Count);
            // A hit cell must lie on row 3 unless the booster is column, or on column 2 unless it
            // is row; shredder cells pass any check, and (2,3) meets both.
            Assert.All(hit, p => Assert.True(booster == "shredder" || booster != "column" && p.Y == 3 || booster != "row" && p.X == 2));
            // The cleared cells are refilled by a pour, and no move is spent.
            Assert.Contains(events, e => e.EventName == "pour");
            Assert.DoesNotContain(events, e => e.EventName == "changeMoves");
        }

        [Theory]
        [InlineData("combo4Vertical", "v")]
        [InlineData("combo4Horizontal", "h")]
        [InlineData("comboL", "w")]
        [InlineData("comboT", "mt")]
        [InlineData("comboLine5", "m5")]
        public void InsertBoosterPutsTheSpecialPieceOnABall(string boostType, string name)
        {
            Engine.StartTestLevel("20", "", Even, Odd, Even, Odd, Even, Odd);

            // The engine picks a ball for the combo: the result's first position is the ball "b",
            // the second is the special piece (v, h, w, mt or m5), and the field's cell at that
            // point now holds the piece.
            Assert.True(Engine.Send(new InsertBooster(boostType)));

            var result = ((InsertBoostEventData)Engine.Take().Single(e => e.EventName == "insertBoost").EventData).Result;
            Assert.Equal("b", result.GameObjectPositions[0].BP.Name);
            Assert.Equal(name, result.GameObjectPositions[1].BP.Name);
            Point p = result.GameObjectPositions[0].Point;
            Assert.Equal(name, Engine.Field.GetCell(p.X, p.Y).GetMainElement().BaseProperties.Name);
        }
    }
}
