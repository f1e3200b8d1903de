/*
 * Starts shipped level 1 through Engine and checks what the engine sends: fieldCreate with the
 * level's size, moves and target, the event order after an accepted swap, and a lone incomplete
 * swap after a rejected one. Swaps lists every horizontal neighbour pair, bottom row first.
 * Accepted tries a swap in check-only mode, so a test can pick a legal or illegal swap before
 * playing it.
 */
using System.Collections.Generic;
using System.Linq;
using com.nova.core.gameEngine.events.field;
using com.nova.core.gameEngine.externalInteraction;
using com.nova.core.gameEngine.match.match3Events.events;
using Xunit;

namespace Game.Tests
{
    /// <summary>What the client hears from the engine when it starts level 1 and swaps.</summary>
    public class EngineProtocolTests
    {
        [Fact]
        public void StartLevelSendsFieldCreateWithTheLevelsField()
        {
            CreateFieldData data = Engine.Start<CreateFieldData>("1");

            // Level 1 has 25 moves, a single b1 target, and a 9x9 board holding only b1 to b4.
            Assert.Equal(("1", 25), (data.LevelId, data.Moves));
            Assert.Equal("b1", data.LevelTargets.Targets.Single().IdTarget);
            var field = data.Result.FieldAfter;
            Assert.Equal((9, 9), (field.Width, field.Height));
            for (int x = 0; x < 9; x++)
                for (int y = 0; y < 9; y++)
                    Assert.Contains(field.GetCell(x, y).GetMainElement().BaseProperties.Id, new[] { "b1", "b2", "b3", "b4" });
        }

        [Fact]
        public void LegalSwapSendsSwapDestructionDropPourAndChangeMoves()
        {
            Engine.Start<CreateFieldData>("1");
            // A swap low on the board: whatever it matches has pieces above it that fall.
            SwapUser swap = Swaps().First(s => s.P1.Y >= 5 && Accepted(s));

            Assert.True(Engine.Send(swap));

            // The first four events follow one match in order, and changeMoves closes the list.
            List<string> names = Engine.Take().Select(e => e.EventName).ToList();
            Assert.Equal(new[] { "swap", "destruction", "drop", "pour" }, names.Take(4));
            Assert.Equal("changeMoves", names.Last());
        }

        [Fact]
        public void IllegalSwapSendsOnlyAnIncompleteSwap()
        {
            Engine.Start<CreateFieldData>("1");
            SwapUser swap = Swaps().First(s => !Accepted(s));

            Assert.False(Engine.Send(swap));

            // A rejected swap sends only its swap event, whose result has Complete false.
            var swapEvent = Engine.Take().Single();
            Assert.Equal("swap", swapEvent.EventName);
            Assert.False(((ResultSwap)((SwapEventData)swapEvent.EventData).Result).Complete);
        }

        static IEnumerable<SwapUser> Swaps()
        {
            // Rows run from y = 8 up to 0 and x from 0 to 7, so each swap pairs (x,y) with
            // (x+1,y); the first pick, with P1.Y >= 5, comes from the lowest rows.
            for (int y = 8; y >= 0; y--)
                for (int x = 0; x < 8; x++)
                    yield return new SwapUser(x, y, x + 1, y);
        }

        static bool Accepted(SwapUser swap)
        {
            // A copy with the same points is marked UseCheckOnly and sent, and Send's answer is
            // taken as whether the swap is legal.
            SwapUser check = new SwapUser(swap.P1, swap.P2);
            check.UseCheckOnly();
            return Engine.Send(check);
        }
    }
}
