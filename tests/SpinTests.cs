/*
 * Tests play spins in room1 and compare what the game scene shows with the seeded server's state:
 * the symbol grid, the win, coins, experience, sounds and popups. Most start from Game.InRoom.
 * FakeSpin fixes the next grid through the cheat manager, so a given win can be set up. Timing
 * comes from Host.Wait, so every wait must cover the reel stop and any auto-spin pauses.
 */
using System.Linq;
using Facebook.Unity;
using LocoSlots.Server;
using TaldaRio;
using TaldaRio.Extensions;
using UnityEngine;
using Xunit;

namespace LocoSlots.Tests
{
    public class SpinTests
    {
        /// <summary>
        /// Reads 15 sprite names column by column: i / 3 gives the column and i % 3 the row. For
        /// example, i = 7 is Column3/SlotObject2.
        /// </summary>
        internal static string Grid(Game game) => string.Join(" ", Enumerable.Range(0, 15).Select(i =>
            game.Host.Find("Column" + (i / 3 + 1) + "/SlotObject" + (i % 3 + 1)).GetComponent<tk2dSprite>().spriteName));

        [Fact]
        public void ASpinShowsTheServersGridAndPaysWhatTheShownValuesSum()
        {
            using var game = Game.InRoom();
            long before = game.Server.Player.Coins;
            game.Host.Tap("ButtonSpin");
            game.Host.Wait(5f);
            // The server keeps the grid as numbers, and each shown sprite is named "slot" plus
            // that number.
            Assert.Equal(string.Join(" ", game.Server.Player.Room("room1").LastGrid.Select(b => "slot" + b)), Grid(game));
            // Only active value labels count, so the win is the sum of the values actually on
            // screen.
            var values = Object.FindObjectsOfType<tk2dTextMesh>().Where(l => l.name.StartsWith("SlotObjectValue") && l.gameObject.activeInHierarchy);
            long win = values.Sum(l => long.Parse(l.text));
            Assert.Equal(win.ToString(), game.Label("LabelTotalWinValue"));
            // The spin costs the default total bet of 10, one coin on each of ten lines, and adds
            // the win.
            Assert.Equal(before - 10 + win, game.Server.Player.Coins);
            Assert.Equal(game.Server.Player.Coins.ToStringLocale(), game.Label("TopBar/LabelCoins"));
            // A winning symbol plays its animation (Slot{id}) and loops its sound.
            AnimationPlayer symbol = Object.FindObjectsOfType<AnimationPlayer>().First(p => p.CurrentAnimationKey != null);
            // The animation key, lowercased, equals the sprite name, which ties the playing
            // animation to its symbol.
            Assert.Equal(symbol.CurrentAnimationKey.ToLower(), symbol.GetComponent<tk2dSprite>().spriteName);
            Assert.True(symbol.CurrentAnimInstance.IsPlaying);
            Assert.True(GameClient.Instance.Shouter.GetActiveShoutLoop(symbol.CurrentAnimationKey).Audio.isPlaying);
        }

        [Theory]
        [InlineData(100, "10")]
        [InlineData(500, "50")]
        public void TheWelcomePresetsLinesAndBetFromTheLastTotalBet(int lastTotalBet, string bet)
        {
            using var game = new Game();
            // Set before entering, because the welcome presets are read on joining. With ten
            // lines, a last total of 100 gives a bet of 10, and 500 gives 50.
            game.Server.Player.Room("room1").LastTotalBet = lastTotalBet;
            game.EnterRoom();
            Assert.Equal("10", game.Label("SliderLines/LabelValue"));
            Assert.Equal(bet, game.Label("SliderBet/LabelValue"));
        }

        [Fact]
        public void TheSpinnersOnlyTakeValuesThatFitTheCoinsAndMaxLinesSpinsAtTheMost()
        {
            // With 25 coins, bet 2 on ten lines costs 20 and bet 3 would cost 30, so the right
            // arrow disables at 2.
            using var game = Game.InRoom(new ServerOptions { Seed = 7, StartCoins = 25 });
            game.Host.Tap("SliderBet/ButtonRight");
            Assert.Equal("2", game.Label("SliderBet/LabelValue"));
            Assert.Equal("20", game.Label("LabelTotalBetValue"));
            Assert.False(game.Enabled("SliderBet/ButtonRight"));
            game.Host.Tap("SliderLines/ButtonLeft");
            game.Host.Tap("SliderLines/ButtonLeft");
            Assert.Equal("8", game.Label("SliderLines/LabelValue"));
            game.Host.Tap("ButtonMaxLines");
            game.Host.Wait(5f);
            // Max lines sets ten lines back and spins. The experience gained equals the 20-coin
            // total bet.
            Assert.Equal("10", game.Label("SliderLines/LabelValue"));
            Assert.Equal(20, game.Server.Player.Exp);
        }

        [Fact]
        public void AnAutoSpinOf25RunsThemAllAndTurboShortensThePause()
        {
            using var game = Game.InRoom();
            game.Host.Tap("CheckBoxTurboSpin");
            game.Host.Tap("ButtonAutoSpin");
            game.Host.Tap("LabelValue5");
            game.Host.Wait(2f);
            // One spin has started, so 24 of the 25 remain.
            Assert.Equal("24", game.Label("LabelAutoSpinValue"));
            // 25 spins take 82 s at the normal pace, 66 s in turbo.
            game.Host.Wait(70f);
            // 25 spins at a total bet of 10 give 250 experience.
            Assert.Equal(250, game.Server.Player.Exp);
            Assert.NotNull(GameObject.Find("ButtonAutoSpin/SpriteSpinText"));
        }

        [Fact]
        public void ThePaytablePagesForwardAndBack()
        {
            using var game = Game.InRoom();
            game.Host.Tap("ButtonPayTable");
            game.Host.Wait(1f);
            Assert.Equal("400", game.Label("Page1/InfoPriceHighSymbols/HighSymbol1/WidgetPaytableInfoSymbol/LabelPriceValueObject1"));
            Assert.False(game.Enabled("ButtonPrevious"));
            // Each forward tap moves one page on, up to page 5, and hides the page before it.
            for (int page = 2; page <= 5; page++)
            {
                game.Host.Tap("PopupPaytable/ButtonForward");
                Assert.Null(GameObject.Find("Page" + (page - 1)));
            }
            Assert.False(game.Enabled("ButtonForward"));
            game.Host.Tap("PopupPaytable/ButtonPrevious");
            Assert.NotNull(GameObject.Find("Page4"));
        }

        [Fact]
        public void ABigWinOpensThePopupAndItsCloseSharesWhenTicked()
        {
            using var game = Game.InRoom();
            // The grid puts Slot4 in the middle row of all five columns, which pays 400.
            game.FakeSpin("Slot5 Slot4 Slot10 Slot6 Slot4 Slot11 Slot7 Slot4 Slot5 Slot8 Slot4 Slot6 Slot9 Slot4 Slot7");
            Assert.Equal("400", game.Label("LabelTotalWinValue"));
            Assert.NotNull(GameObject.Find("PopupWinAnimation/MegaWin"));
            // Ticking the box before closing makes the close post a feed. Game.Dispose clears
            // PostedFeeds between tests.
            game.Host.Tap("PopupWinAnimation/MegaWin/CheckBoxSendFreeSpins");
            game.Host.Tap("PopupWinAnimation/MegaWin/ButtonCloseFreeSpins");
            game.Host.Wait(1f);
            Assert.Null(GameObject.Find("PopupWinAnimation"));
            Assert.StartsWith("I got a Mega Win in ", FB.PostedFeeds.Last().LinkName);
        }

        [Fact]
        public void ASpinPlaysItsShoutsAndStopsTheWheelLoop()
        {
            using var game = Game.InRoom();
            IShouter shouter = GameClient.Instance.Shouter;
            Assert.True(shouter.IsMusicPlaying());
            game.Host.Tap("ButtonSpin");
            // The wheel loop is taken right after the tap, while the reels still turn.
            AudioSource wheel = shouter.GetActiveShoutLoop(LocoSlotsShouter.LSSoundKeys.Wheel).Audio;
            Assert.True(wheel.isPlaying && wheel.loop);
            // A one-shot sound plays alongside the loop.
            Assert.Contains(Object.FindObjectsOfType<AudioSource>(), a => a.isPlaying && !a.loop);
            game.Host.Wait(5f);
            // Once the reels stop, the loop is removed and its source stopped.
            Assert.Null(shouter.GetActiveShoutLoop(LocoSlotsShouter.LSSoundKeys.Wheel));
            Assert.False(wheel.isPlaying);
        }

        [Fact]
        public void ASpinThatRaisesTheLevelShowsTheLevelUpThenTheUnlockedRoom()
        {
            using var game = Game.InRoom(new ServerOptions { Seed = 7, StartLevel = 2 });
            // Experience is set 10 below what leaving level 2 needs, so one spin at the 10-coin
            // bet crosses it.
            game.Server.Player.Exp = PlayerData.ExpToLeave(2) - 10;
            game.Host.Tap("ButtonSpin");
            game.Host.Wait(6f);
            Assert.Equal(3, game.Server.Player.Level);
            Assert.Equal("3", game.Label("PopupLocoLevelUp/LabelLevel"));
            Assert.Equal("3,000", game.Label("PopupLocoLevelUp/LabelRewardCoins"));
            game.Host.Tap("PopupLocoLevelUp/ButtonClose");
            game.Host.Wait(1f);
            // Closing the level-up popup leads to the unlocked room popup.
            Assert.NotNull(GameObject.Find("PopupLocoUnlockedRoom"));
        }

        [Fact]
        public void AReelStopsWithinOneTurnWhateverItsTopIndex()
        {
            using var game = Game.InRoom();
            foreach (int c in new[] { 0, 4 })
            {
                var column = game.Host.Find("Column" + (c + 1)).GetComponent<WidgetGameBoardColumn>();
                // The reel is stopped after 0 to 33 frames in steps of 3, which gives different
                // top indices. Each stop must finish within 1.3 seconds.
                for (int frames = 0; frames < 36; frames += 3)
                {
                    column.RunCarrousel(null);
                    game.Host.Wait(frames * EngineLoop.FrameTime);
                    column.StopCarrousel(c);
                    game.Host.Wait(1.3f);
                    Assert.False(column.CarrouselRunning);
                }
            }
        }
    }
}
