/*
 * Starts shipped levels through the engine, checks what their starting boards and target lists
 * contain, and checks what happens when boosters hit certain objects. Each test first calls
 * Engine.Start with a level number as a string, because Send, Take, Field and Targets all act on
 * the level the static Engine last started. Checks then either scan the board cell by cell or send
 * booster and move interactions and read the targets or the drop and pour events that Take
 * returns. Cells walks a 9 by 9 grid row by row, so a lookup finds the first matching cell.
 */
using System.Collections.Generic;
using System.Linq;
using com.nova.core.gameEngine.boosters.concrete;
using com.nova.core.gameEngine.events.field;
using com.nova.core.gameEngine.events.field.drop;
using com.nova.core.gameEngine.events.field.pour;
using com.nova.core.gameEngine.externalInteraction;
using com.nova.core.gameEngine.gameObjects.properties;
using com.nova.core.utils;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The shipped levels 1-160 and the object families on their boards, run through the engine.
    /// Levels 1-16 introduce one board kind each.
    /// </summary>
    public class ShippedDataTests
    {
        [Fact]
        public void EveryLevelStartsAndTogetherTheyHoldEveryFamilyAndTargetKind()
        {
            // Any object that has a marker is recorded as "marker" rather than by its name, so
            // marker balls of every colour collapse into one family for the superset check.
            var ids = new HashSet<string>();
            var targets = new HashSet<string>();
            // Starts false and is OR-ed once per level, so a single level without targets anywhere
            // in 1-160 keeps it true.
            bool scoreLevel = false;
            for (int level = 1; level <= 160; level++)
            {
                // FieldAfter is the board after the start has finished its own moves, which is the
                // board the player sees.
                CreateFieldData data = Engine.Start<CreateFieldData>(level.ToString());
                var field = data.Result.FieldAfter;
                for (int x = 0; x < field.Width; x++)
                    for (int y = 0; y < field.Height; y++)
                        foreach (var go in field.GetCell(x, y).Layers.Values)
                            ids.Add(GOPProxy.GetIdWithMarker(go) != null ? "marker" : go.BaseProperties.Name);
                targets.UnionWith(data.LevelTargets.Targets.Select(t => t.IdTarget));
                scoreLevel |= data.LevelTargets.Targets.Count == 0;
            }
            // Superset passes when every listed name turns up on some board; names on the boards
            // that are not in the list don't fail it.
            Assert.Superset(new HashSet<string> { "b", "v", "h", "w", "mt", "m5", "cv", "ch", "Pd", "ss", "sp", "sr", "srm",
                "sb", "ml", "S", "I", "H", "r", "marker" }, ids);
            Assert.Superset(new HashSet<string> { "b1", "b2", "b3", "b4", "b5", "b6", "g", "tc", "tl", "tsr", "tsrm", "tmb",
                "tcb", "ts", "tpd1", "tpd2", "tpd3" }, targets);
            Assert.True(scoreLevel);
        }

        [Theory]
        [InlineData(4, "ss", "point", "g")] // substrate under a ball
        [InlineData(5, "sb", "point", "tc")] // static blocker
        [InlineData(8, "ml", "point", "tl")] // moving blocker
        [InlineData(9, "sr", "row", "tsr")] // static roots, once the spec substrate over them is gone
        [InlineData(10, "marker", "point", "tmb")] // marker ball
        [InlineData(11, "cv", "point", "tcb")] // cannon booster
        [InlineData(12, "Pd", "column", "tpd1")] // puzzle drop, falling onto a receiver
        public void HittingAFamilyCountsForItsTarget(int level, string family, string booster, string target)
        {
            // Cells scans row by row from y = 0, so the first cell holding the family in that
            // order is the one hit.
            Engine.Start<CreateFieldData>(level.ToString());
            // The start reshuffles ready lines away and moves balls (marker balls too): the family is looked up.
            Point p = Cells().First(c => Engine.Field.GetCell(c.X, c.Y).Layers.Values
                .Any(go => (GOPProxy.GetIdWithMarker(go) != null ? "marker" : go.BaseProperties.Name) == family));

            // "row" clears row p.Y, "column" clears column p.X, and any other value hits the
            // single point; the cast gives the conditional one common type.
            Engine.Send(booster == "row" ? new BoosterHorizontal(p.Y) : booster == "column" ? new BoosterVertical(p.X) : (BoosterInteraction)new BoosterDestroyPoint(p));

            // Only checks that the target moved above zero, not by how much, so one counted object
            // is enough.
            Assert.True(Engine.Targets.Single(t => t.IdTarget == target).CurrentTarget > 0);
        }

        /// <summary>
        /// Index i maps to (i % 9, i / 9): i = 20 gives (2, 2) and i = 80 gives (8, 8).
        /// </summary>
        static IEnumerable<Point> Cells() => Enumerable.Range(0, 81).Select(i => new Point(i % 9, i / 9));

        [Fact]
        public void PiecesFallThroughHolesButNotThroughStaticHolesAndSpawnCellsPourBelowThemselves()
        {
            Engine.Start<CreateFieldData>("7");

            // Clearing row 3 and then column 4 empties cells, so pieces have to drop and spawn
            // cells have to pour before Take is called.
            Engine.Send(new BoosterHorizontal(3));
            Engine.Send(new BoosterVertical(4));

            // Take returns the events that both sends produced.
            var events = Engine.Take();
            var drops = events.Where(e => e.EventName == "drop").SelectMany(e => ((FieldEventDataGroup)e.EventData).Results.Cast<ResultDrop>()).ToList();
            Assert.Contains(drops, d => d.OldPoint.X == 1 && d.OldPoint.Y < 2 && d.OneWay.Any(p => p.X == 1 && p.Y == 2));
            // No drop path enters (4, 4) or (4, 5), the cells that still hold "H" and "S" at the
            // end.
            Assert.DoesNotContain(drops, d => d.OneWay.Any(p => p.X == 4 && (p.Y == 4 || p.Y == 5)));
            var pours = events.Where(e => e.EventName == "pour").SelectMany(e => ((FieldEventDataGroup)e.EventData).Results.Cast<ResultPour>()).ToList();
            Assert.Contains(pours, p => p.PourWay.From.X == 4 && p.PourWay.From.Y == 6 && p.PourWay.Gate.Y == 5);
            // After all the drops and pours, the hole and spawn objects are still in their own
            // cells.
            foreach (var (x, y, id) in new[] { (1, 2, "I"), (7, 2, "I"), (4, 4, "H"), (4, 5, "S") })
                Assert.Equal(id, Engine.Field.GetCell(x, y).GetMainElement().BaseProperties.Id);
        }

        [Theory]
        [InlineData(14, "sb")] // respawning static blockers
        [InlineData(11, "cv")] // respawning cannon boosters
        public void RespawningObjectsComeWithThePourWhenTheirScheduleIsDue(int level, string name)
        {
            Engine.Start<CreateFieldData>(level.ToString());
            // The move count is set to 1 before the booster, which is the state this test expects
            // to make the respawn schedule due.
            var moves = new ChangeMoves();
            moves.SetMoves(1);
            Engine.Send(moves);

            // Clearing the whole of row 8 leaves room for the pour that the respawning objects
            // come with.
            Engine.Send(new BoosterHorizontal(8));

            // Collects the name of every object placed by any pour event.
            var poured = Engine.Take().Where(e => e.EventName == "pour").SelectMany(e => ((FieldEventDataGroup)e.EventData).Results)
                .SelectMany(r => r.GameObjectPositions).Select(p => p.BP.Name);
            // For "cv", a poured "ch" also passes the check.
            Assert.Contains(poured, n => n == name || name == "cv" && n == "ch");
        }
    }
}
