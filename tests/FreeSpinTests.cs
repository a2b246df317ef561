using System.Linq;
using LocoSlots.Server;
using UnityEngine;
using Xunit;
using static LocoSlots.Tests.RoomTests;
using static LocoSlots.Tests.SpinTests;

namespace LocoSlots.Tests
{
    public class FreeSpinTests
    {
        const string Scatters = "FreeSpins Slot5 Slot6 FreeSpins Slot7 Slot8 FreeSpins Slot9 Slot10 Slot4 Slot5 Slot6 Slot7 Slot8 Slot9";

        // Enters the grid's room cell at index as a player of that level.
        static Game In(int index, int level)
        {
            var game = new Game(null, new ServerOptions { Seed = 7, StartLevel = level });
            game.Host.Tap("LobbyScene/RowContainer/Content/WidgetLobbyRoom[" + index + "]");
            if (GameObject.Find("PopupReminder")) game.Host.Tap("PopupReminder/ButtonAccept");
            game.Host.Wait(3f);
            return game;
        }

        static string Sprite(Game game, string path) => game.Host.Find(path).GetComponent<tk2dSprite>().spriteName;

        static void SendFakeSpin(string symbols)
        {
            var types = symbols.Split(' ').Select(System.Enum.Parse<LocoSlotsCheatManager.SlotType>).ToArray();
            LocoSlotsCheatManager.SendFakeSpin(new LocoSlotsCheatManager.FakeSpinDefinition(types, 3));
        }

        [Theory]
        [InlineData(1, "End_Background")]
        [InlineData(7, "End_No_coins_Background")]
        public void ThreeScattersStartFiveFreeSpinsWithoutBetThatEndWithTheirTotal(int seed, string endSprite)
        {
            using var game = InRoom(new ServerOptions { Seed = seed });
            FakeSpin(game, Scatters);
            RoomState room = game.Server.Player.Room("room1");
            long coins = game.Server.Player.Coins;
            Assert.Equal("5", Label(game, "WidgetFreeSpinsStart/LabelNumSpinsStart"));
            Assert.Equal("10 1 5", Label(game, "LabelLinesValueFreeSpins") + " " + Label(game, "LabelBetValueFreeSpins") + " " + Label(game, "LabelFreeSpinsValue"));
            Assert.Null(GameObject.Find("WidgetGameSpinMachineBottom"));

            game.Host.Tap("ButtonStartFreeSpins");
            game.Host.Wait(40f);
            Assert.Equal(RoomState.Idle, room.State);
            Assert.Equal(coins + room.ScatterWin, game.Server.Player.Coins);
            Assert.Equal(room.ScatterWin.ToString(), Label(game, "LabelWinValueFreeSpins"));
            Assert.Equal(endSprite, Sprite(game, "WidgetFreeSpinsEnd"));
            // A zero total hides the totals.
            Assert.Equal(room.ScatterWin > 0 ? room.ScatterWin.ToString() : null, GameObject.Find("WidgetFreeSpinsEnd/LabelTotalWinEnd")?.GetComponent<tk2dTextMesh>().text);

            game.Host.Tap("ButtonCloseFreeSpins");
            Assert.Null(GameObject.Find("WidgetGameFreeSpinsMachineBottom"));
            Assert.Equal(room.ScatterWin.ToString(), Label(game, "LabelTotalWinValue"));
            Assert.True(Enabled(game, "ButtonSpin"));
        }

        [Fact]
        public void ScattersDuringFreeSpinsAddSpinsAndAutoSpinsCloseThePopupsThemselves()
        {
            using var game = InRoom();
            SendFakeSpin(Scatters);
            game.Host.Wait(0.5f);
            game.Host.Tap("ButtonAutoSpin");
            game.Host.Tap("LabelValue5");
            game.Host.Wait(1f);
            SendFakeSpin(Scatters);
            game.Host.Wait(5f);
            Assert.Equal("5", Label(game, "LabelNumSpinsStart"));
            // The start popup closes after 3 s; the first free spin finds the scatters again: 5 - 1 + 5.
            game.Host.Wait(7f);
            Assert.Equal("9", Label(game, "LabelFreeSpinsValue"));
            game.Host.Wait(70f);
            Assert.Equal(RoomState.Idle, game.Server.Player.Room("room1").State);
            Assert.Null(GameObject.Find("WidgetFreeSpinsEnd"));
            Assert.NotNull(GameObject.Find("WidgetGameSpinMachineBottom"));
        }

        [Fact]
        public void AnExpandingWildCoversItsColumnAndPaysAsWild()
        {
            using var game = In(2, 3);
            long coins = game.Server.Player.Coins;
            // The bottom wild of reel 1 grows up; only then do lines 2 and 8 (slot5 on reels 2 and 3) pay.
            FakeSpin(game, "Slot6 Slot7 Wild Slot5 Slot9 Slot10 Slot5 Slot8 Slot11 Slot8 Slot11 Slot4 Slot9 Slot10 Slot5");
            game.Host.Wait(3f);
            Assert.NotNull(GameObject.Find("Column1/SlotObjectExpandible/MaskUp"));
            Assert.Null(GameObject.Find("Column1/SlotObject3"));
            Assert.Equal("50", Label(game, "LabelTotalWinValue"));
            Assert.Equal(new[] { "lineas0002", "lineas0008" }, Object.FindObjectsOfType<WidgetLine>().Select(l => l.GetComponent<tk2dSprite>().spriteName).OrderBy(s => s));
            Assert.Equal(coins - 20 + 50, game.Server.Player.Coins);
        }

        [Fact]
        public void AStickyWildStaysForItsCountThenGoes()
        {
            using var game = In(3, 5);
            FakeSpin(game, "Slot6 Wild Slot8 Slot5 Slot9 Slot10 Slot5 Slot8 Slot11 Slot8 Slot11 Slot4 Slot9 Slot10 Slot5");
            RoomState room = game.Server.Player.Room("room4");
            foreach (int count in new[] { 3, 2, 1 })
            {
                Assert.Equal(count, room.Stuck[1]);
                Assert.Equal(3, room.LastGrid[1]);
                Assert.Equal("stickyWild" + count, Sprite(game, "Column1/SlotObject2"));
                game.Host.Tap("ButtonSpin");
                game.Host.Wait(5f);
            }
            Assert.Equal("slot" + room.LastGrid[1], Sprite(game, "Column1/SlotObject2"));
        }

        [Fact]
        public void TheTabCountsPiecesAndPaysItsPrizeWhenFull()
        {
            using var game = InRoom();
            FakeSpin(game, "Scatter Slot5 Slot6 Scatter Slot7 Slot8 Slot9 Slot9 Slot10 Slot4 Slot5 Slot6 Slot7 Slot8 Slot9");
            Assert.Equal("2/5 1", Label(game, "LabelNumPieces") + " " + Label(game, "LabelAccumulatedPrize"));
            // Entering again shows the server's count.
            game.Host.Tap("ButtonExitGame");
            game.Host.Wait(2f);
            EnterRoom(game);
            Assert.Equal("2/5 1", Label(game, "LabelNumPieces") + " " + Label(game, "LabelAccumulatedPrize"));
            long coins = game.Server.Player.Coins;
            FakeSpin(game, "Scatter Slot5 Slot6 Scatter Slot7 Slot8 Scatter Slot9 Slot10 Slot4 Slot5 Slot6 Slot7 Slot8 Slot9");
            Assert.Equal("0/5 0", Label(game, "LabelNumPieces") + " " + Label(game, "LabelAccumulatedPrize"));
            Assert.Equal(coins - 10 + 2, game.Server.Player.Coins);
        }
    
        [Fact]
        public void TheAccumulatingTabShowsOnePiecePerJackpot()
        {
            using var game = In(7, 20);
            FakeSpin(game, "Scatter Slot5 Slot6 Scatter Slot7 Slot8 Scatter Slot9 Slot10 Slot4 Slot5 Slot6 Slot7 Slot8 Slot9");
            Assert.Equal(new[] { "special_scatter_object1", "special_scatter_object2", "special_scatter_object3" },
                game.Host.Find("VirtualPieces").GetComponentsInChildren<tk2dSprite>().Select(s => s.spriteName));
        }
    }
}
