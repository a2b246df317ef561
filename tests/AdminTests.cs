/*
 * Checks the admin cheat commands from the client side. A fake spin forces a chosen 15-symbol
 * grid, and the server pays it like a real spin. The second game command returns the last grid as
 * bytes. The tests also check how FakeSpinDefinition is built from a hashtable and packed into
 * columns of three, and how symbol types map to byte values.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Sfs2X.Entities.Data;
using TaldaRio;
using Xunit;
using static LocoSlotsCheatManager;

namespace LocoSlots.Tests
{
    public class AdminTests
    {
        [Fact]
        public void AFakeSpinOfThreeWildsOnLineOnePaysItAndGetSpinAnswersTheGrid()
        {
            using var game = new Game();
            // Outside a game scene the command reports Error.
            SendFakeSpin(new FakeSpinDefinition(new List<byte>(), 3));
            game.Host.Wait(0.5f);
            // The error answer is result 1, against the 0 asserted once the same command runs
            // inside a room.
            Assert.Equal(1, game.Server.LastAdminResponse.GetInt("result"));
            game.EnterRoom();
            // Nine taps bring the lines slider down to one line, so the bet is a single coin and
            // only line one can pay.
            for (int i = 0; i < 9; i++) game.Host.Tap("SliderLines/ButtonLeft");
            Assert.Equal("1", game.Label("SliderLines/LabelValue"));
            long coins = game.Server.Player.Coins;
            // The grid lists column after column, three symbols each, so the wilds at indices 1, 4
            // and 7 are the middle symbol of the first three columns.
            game.FakeSpin("Slot5 Wild Slot8 Slot6 Wild Slot9 Slot7 Wild Slot10 Slot8 Slot11 Slot4 Slot9 Slot10 Slot5");
            Assert.Equal(0, game.Server.LastAdminResponse.GetInt("result"));
            // A wild is sent and shown as slot3, the value the byte check below also expects.
            Assert.Equal("slot5 slot3 slot8 slot6 slot3 slot9 slot7 slot3 slot10 slot8 slot11 slot4 slot9 slot10 slot5", SpinTests.Grid(game));
            // Three leading wilds pay the wild's own 3-symbol payout, times the bet of 1.
            Assert.Equal("50", game.Label("LabelTotalWinValue"));
            // The one-coin bet is taken and the 50 won is added.
            Assert.Equal(coins - 1 + 50, game.Server.Player.Coins);
            Assert.Equal("lineas0001", game.Host.Find("Lines/WidgetLine").GetComponent<tk2dSprite>().spriteName);
            // Only line one paid, so exactly one line widget is drawn.
            Assert.Single(UnityEngine.Object.FindObjectsOfType<WidgetLine>());

            // GameCommand2 takes no parameters; its answer carries the last spin under data/spin.
            GameClient.Instance.SendAdminCommand(new GameClient.AdminCommand(GameClient.AdminCommandType.GameCommand2, new Hashtable()));
            game.Host.Wait(0.5f);
            ISFSArray spin = game.Server.LastAdminResponse.GetSFSObject("data").GetSFSArray("spin");
            // The bytes follow the fake grid's order, and each symbol is turned into its value:
            // Slot5 gives 5 and Wild gives 3.
            Assert.Equal(new byte[] { 5, 3, 8, 6, 3, 9, 7, 3, 10, 8, 11, 4, 9, 10, 5 }, Enumerable.Range(0, spin.Size()).Select(i => (byte)spin.GetElementAt(i)));
        }

        [Fact]
        public void TheDefinitionNeedsBothKeysAndPacksFullColumnsOfThree()
        {
            // A hashtable with only one of the two keys yields null instead of a partial
            // definition.
            Assert.Null(FakeSpinDefinition.CreateOrNull(new Hashtable { { "symbols", new ArrayList { 1, 2, 3 } } }));
            Assert.Null(FakeSpinDefinition.CreateOrNull(new Hashtable { { "rows", 3 } }));
            var definition = FakeSpinDefinition.CreateOrNull(new FakeSpinDefinition(new List<byte> { 1, 2, 3 }, 3).ToHash());
            Assert.Equal(new byte[] { 1, 2, 3 }, definition.Symbols);
            Assert.Equal(3, definition.Rows);

            // 15 symbols at 3 rows fill 5 columns; with 14, the last two symbols do not make a
            // full column and are dropped, leaving 4 columns, the fourth holding symbols 9, 10 and
            // 11.
            var symbols = Enumerable.Range(0, 15).Select(i => (byte)i).ToList();
            Assert.Equal(5, new FakeSpinDefinition(symbols, 3).ToSFSArray().Size());
            SFSArray packed = new FakeSpinDefinition(symbols.Take(14).ToList(), 3).ToSFSArray();
            Assert.Equal(4, packed.Size());
            Assert.Equal(new byte[] { 9, 10, 11 }, packed.GetByteArray(3).Bytes);
        }

        /// <summary>
        /// Bonus and Slot0 both give value 0, so converting 0 back yields Slot0, not Bonus, while a
        /// slot such as Slot11 round-trips to itself.
        /// </summary>
        [Theory]
        [InlineData(SlotType.Bonus, 0, SlotType.Slot0)]
        [InlineData(SlotType.Slot11, 11, SlotType.Slot11)]
        public void SymbolValuesShiftSlotsDownByFour(SlotType type, byte value, SlotType back)
        {
            Assert.Equal(value, GetSymbolValue(type));
            Assert.Equal(back, GetSymbolType(value));
        }
    }
}
