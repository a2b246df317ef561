/*
 * Checks free spins, special wilds and the scatter tab by forcing grids with fake spins, letting
 * simulated time run, and comparing labels, sprites and the server's RoomState. Three FreeSpins
 * scatters start five spins that cost nothing, with one end popup whose share checkbox decides
 * whether a feed is posted. Auto-spin closes the start and end popups by itself. Other tests cover
 * entering a room with spins pending, a wild that expands over its column, a sticky wild counting
 * down, and tabs that collect scatter pieces.
 */
using System.Linq;
using Facebook.Unity;
using LocoSlots.Server;
using TaldaRio.Extensions;
using UnityEngine;
using Xunit;

namespace LocoSlots.Tests
{
    public class FreeSpinTests
    {
        /// <summary>
        /// FreeSpins sits at indices 0, 3 and 6, the top symbol of each of the first three columns.
        /// </summary>
        const string Scatters = "FreeSpins Slot5 Slot6 FreeSpins Slot7 Slot8 FreeSpins Slot9 Slot10 Slot4 Slot5 Slot6 Slot7 Slot8 Slot9";

        [Theory]
        [InlineData(1, "End_Background", true)]
        [InlineData(7, "End_No_coins_Background", false)]
        public void ThreeScattersStartFiveFreeSpinsWithoutBetThatEndWithTheirTotalAndShareItWhenTicked(int seed, string endSprite, bool share)
        {
            // The seed decides what the free spins draw, and so which end background is shown.
            using var game = Game.InRoom(new ServerOptions { Seed = seed });
            game.FakeSpin(Scatters);
            RoomState room = game.Server.Player.Room("room1");
            long coins = game.Server.Player.Coins;
            Assert.Equal("5", game.Label("WidgetFreeSpinsStart/LabelNumSpinsStart"));
            // The free spins play the normal 10 lines at bet 1, five times.
            Assert.Equal("10 1 5", game.Label("LabelLinesValueFreeSpins") + " " + game.Label("LabelBetValueFreeSpins") + " " + game.Label("LabelFreeSpinsValue"));
            // While free spins are pending the normal machine bottom is replaced.
            Assert.Null(GameObject.Find("WidgetGameSpinMachineBottom"));

            game.Host.Tap("ButtonStartFreeSpins");
            // Forty seconds of simulated time are enough for all five spins to run.
            game.Host.Wait(40f);
            Assert.Equal(RoomState.Idle, room.State);
            // Free spins take no bet, so the coins rise by exactly the scatter win.
            Assert.Equal(coins + room.ScatterWin, game.Server.Player.Coins);
            Assert.Equal(room.ScatterWin.ToString(), game.Label("LabelWinValueFreeSpins"));
            Assert.Equal(endSprite, game.Sprite("WidgetFreeSpinsEnd"));
            // A zero total hides the totals.
            Assert.Equal(room.ScatterWin > 0 ? room.ScatterWin.ToString() : null, GameObject.Find("WidgetFreeSpinsEnd/LabelTotalWinEnd")?.GetComponent<tk2dTextMesh>().text);

            // The share box starts ticked; tapping it unticks it, so no feed is posted.
            if (!share) game.Host.Tap("CheckBoxSendFreeSpins");
            game.Host.Tap("ButtonCloseFreeSpins");
            // When shared, exactly one feed is posted, naming the total in locale format.
            Assert.Equal(share ? new[] { "I won " + room.ScatterWin.ToStringLocale() + " coins in Free Spins in Wild West!" } : new string[0], FB.PostedFeeds.Select(p => p.LinkName));
            Assert.Null(GameObject.Find("WidgetGameFreeSpinsMachineBottom"));
            Assert.Equal(room.ScatterWin.ToString(), game.Label("LabelTotalWinValue"));
            // After closing, the normal machine is back and can spin again.
            Assert.True(game.Enabled("ButtonSpin"));
        }

        [Fact]
        public void ScattersDuringFreeSpinsAddSpinsAndAutoSpinsCloseThePopupsThemselves()
        {
            using var game = Game.InRoom();
            game.SendFakeSpin(Scatters);
            game.Host.Wait(0.5f);
            game.Host.Tap("ButtonAutoSpin");
            // Auto-spin is switched on with the option labelled LabelValue5, so no tap is needed
            // on the following popups.
            game.Host.Tap("LabelValue5");
            game.Host.Wait(1f);
            game.SendFakeSpin(Scatters);
            game.Host.Wait(5f);
            Assert.Equal("5", game.Label("LabelNumSpinsStart"));
            // The start popup closes after 3 s; the first free spin finds the scatters again: 5 - 1 + 5.
            game.Host.Wait(7f);
            Assert.Equal("9", game.Label("LabelFreeSpinsValue"));
            // Enough time for the remaining free spins to run and for the end popup to close by
            // itself, which is why it is gone without a tap.
            game.Host.Wait(70f);
            Assert.Equal(RoomState.Idle, game.Server.Player.Room("room1").State);
            Assert.Null(GameObject.Find("WidgetFreeSpinsEnd"));
            Assert.NotNull(GameObject.Find("WidgetGameSpinMachineBottom"));
        }

        [Fact]
        public void ClosingAnAutoClosingPopupByItsButtonClosesItOnce()
        {
            using var game = Game.InRoom();
            game.SendFakeSpin(Scatters);
            game.Host.Wait(0.5f);
            game.Host.Tap("ButtonAutoSpin");
            game.Host.Tap("LabelValue5");
            game.Host.Wait(5f);
            game.Host.Tap("ButtonStartFreeSpins");
            // Polls every 0.1 s, for at most 90 s, until the end popup appears.
            for (int i = 0; i < 900 && GameObject.Find("WidgetFreeSpinsEnd") == null; i++) game.Host.Wait(0.1f);
            game.Host.Tap("ButtonCloseFreeSpins");
            // Waits past the popup's own closing time, so a second close would show up as a second
            // post.
            game.Host.Wait(4f);
            Assert.Single(FB.PostedFeeds, p => p.LinkName.Contains("Free Spins"));
        }

        [Fact]
        public void EnteringARoomWithFreeSpinsPendingShowsThemWithoutSpendingOne()
        {
            using var game = new Game();
            RoomState room = game.Server.Player.Room("room1");
            room.State = RoomState.Scatter;
            // Pending free spins are written straight into the server state, so entering must show
            // them.
            room.ScatterAmount = 5;
            room.ScatterLines = 10;
            room.ScatterBet = 1;
            game.EnterRoom();
            Assert.Equal("5", game.Label("WidgetFreeSpinsStart/LabelNumSpinsStart"));
            // Entering only shows the start popup; the server still holds all five spins.
            Assert.Equal(5, room.ScatterAmount);
        }

        [Fact]
        public void AnExpandingWildCoversItsColumnAndPaysAsWild()
        {
            // Room index 2 is room3.
            using var game = Game.InRoom(new ServerOptions { Seed = 7, StartLevel = 3 }, 2);
            long coins = game.Server.Player.Coins;
            // The bottom wild of reel 1 grows up; only then do lines 2 and 8 (slot5 on reels 2 and 3) pay.
            game.FakeSpin("Slot6 Slot7 Wild Slot5 Slot9 Slot10 Slot5 Slot8 Slot11 Slot8 Slot11 Slot4 Slot9 Slot10 Slot5");
            game.Host.Wait(3f);
            Assert.NotNull(GameObject.Find("Column1/SlotObjectExpandible/MaskUp"));
            // The expanded wild replaces the column's third slot object with the tall expanding
            // one.
            Assert.Null(GameObject.Find("Column1/SlotObject3"));
            Assert.Equal("50", game.Label("LabelTotalWinValue"));
            Assert.Equal(new[] { "lineas0002", "lineas0008" }, Object.FindObjectsOfType<WidgetLine>().Select(l => l.GetComponent<tk2dSprite>().spriteName).OrderBy(s => s));
            // The bet of 20 is taken and the 50 from the two lines is added.
            Assert.Equal(coins - 20 + 50, game.Server.Player.Coins);
        }

        [Fact]
        public void AStickyWildStaysForItsCountThenGoes()
        {
            using var game = Game.InRoom(new ServerOptions { Seed = 7, StartLevel = 5 }, 3);
            // The wild is index 1, the middle of column one, shown by SlotObject2; the server
            // tracks it in Stuck[1] and LastGrid[1].
            game.FakeSpin("Slot6 Wild Slot8 Slot5 Slot9 Slot10 Slot5 Slot8 Slot11 Slot8 Slot11 Slot4 Slot9 Slot10 Slot5");
            RoomState room = game.Server.Player.Room("room4");
            foreach (int count in new[] { 3, 2, 1 })
            {
                // Each spin lowers the count by one, 3, 2, 1, while the cell keeps value 3, the
                // wild, and shows the sticky sprite for the current count.
                Assert.Equal(count, room.Stuck[1]);
                Assert.Equal(3, room.LastGrid[1]);
                Assert.Equal("stickyWild" + count, game.Sprite("Column1/SlotObject2"));
                game.Host.Tap("ButtonSpin");
                game.Host.Wait(5f);
            }
            // After three spins the wild is gone and the cell shows whatever symbol landed there.
            Assert.Equal("slot" + room.LastGrid[1], game.Sprite("Column1/SlotObject2"));
        }

        [Fact]
        public void TheTabCountsPiecesAndPaysItsPrizeWhenFull()
        {
            using var game = Game.InRoom();
            // Scatters at indices 0 and 3 give two of five pieces and an accumulated prize of 1.
            game.FakeSpin("Scatter Slot5 Slot6 Scatter Slot7 Slot8 Slot9 Slot9 Slot10 Slot4 Slot5 Slot6 Slot7 Slot8 Slot9");
            Assert.Equal("2/5 1", game.Label("LabelNumPieces") + " " + game.Label("LabelAccumulatedPrize"));
            // Entering again shows the server's count.
            game.Host.Tap("ButtonExitGame");
            game.Host.Wait(2f);
            game.EnterRoom();
            Assert.Equal("2/5 1", game.Label("LabelNumPieces") + " " + game.Label("LabelAccumulatedPrize"));
            long coins = game.Server.Player.Coins;
            // Three more scatters bring the count to 2 + 3 = 5, which fills the tab, so it pays
            // and starts over at 0/5 with no prize.
            game.FakeSpin("Scatter Slot5 Slot6 Scatter Slot7 Slot8 Scatter Slot9 Slot10 Slot4 Slot5 Slot6 Slot7 Slot8 Slot9");
            Assert.Equal("0/5 0", game.Label("LabelNumPieces") + " " + game.Label("LabelAccumulatedPrize"));
            // The bet of 10 is taken and the tab's prize of 2 is paid.
            Assert.Equal(coins - 10 + 2, game.Server.Player.Coins);
        }
    
        [Fact]
        public void TheAccumulatingTabShowsOnePiecePerJackpot()
        {
            using var game = Game.InRoom(new ServerOptions { Seed = 7, StartLevel = 20 }, 7);
            game.FakeSpin("Scatter Slot5 Slot6 Scatter Slot7 Slot8 Scatter Slot9 Slot10 Slot4 Slot5 Slot6 Slot7 Slot8 Slot9");
            // With three scatters on the accumulating tab, one piece sprite is shown per scatter,
            // numbered in order.
            Assert.Equal(new[] { "special_scatter_object1", "special_scatter_object2", "special_scatter_object3" },
                game.Host.Find("VirtualPieces").GetComponentsInChildren<tk2dSprite>().Select(s => s.spriteName));
        }
    }
}
