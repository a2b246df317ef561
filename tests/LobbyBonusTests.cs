/*
 * Tests drive the lobby's hourly and daily bonus through the booted game's buttons and popups,
 * then check that the server's player record and the client's coin figure agree. Each test builds
 * its own Game with ServerOptions that shorten the hourly period or raise loyalty points. Timing
 * rests on Host.Wait advancing the clock, so the waits decide when a bonus falls due.
 */
using System;
using LocoSlots.Server;
using TaldaRio;
using TaldaRio.Extensions;
using UnityEngine;
using Xunit;

namespace LocoSlots.Tests
{
    public class LobbyBonusTests
    {
        /// <summary>
        /// Reads the client-side copy of the coins, so a credit can be checked on both ends and not
        /// only on the server.
        /// </summary>
        static long ClientCoins { get { return GameClient.Instance.Player.UserVariables.Coins; } }

        [Fact]
        public void CollectAfterTheCountdownCreditsTheCoinsAndRestartsItAndADueBonusIsReadyBackFromARoom()
        {
            // A ten-second period makes the hourly bonus fall due within the test.
            using var game = new Game(null, new ServerOptions { Seed = 7, HourlyBonusPeriod = TimeSpan.FromSeconds(10) });
            Assert.False(game.Enabled("ButtonCollectBonus"));
            game.Host.Wait(10f);
            Assert.True(game.Enabled("ButtonCollectBonus"));
            Assert.Null(GameObject.Find("LabelNextBonus"));
            long coins = game.Server.Player.Coins;
            game.Host.Tap("ButtonCollectBonus");
            // The collect credits 500 coins, and both server and client show it right after the
            // tap, with no wait.
            Assert.Equal(coins + 500, game.Server.Player.Coins);
            Assert.Equal(coins + 500, ClientCoins);
            Assert.NotNull(GameObject.Find("PopupCoinsAdded"));
            // Collecting restarts the countdown from the ten-second period, so the button is
            // disabled again at once.
            Assert.Equal("Next bonus in 00:00:09", game.Label("LabelNextBonus"));
            Assert.False(game.Enabled("ButtonCollectBonus"));

            // Due while in a room: back in the lobby COLLECT is enabled at once.
            game.EnterRoom();
            // The full period passes while the room scene is shown, so the bonus falls due away
            // from the lobby.
            game.Host.Wait(10f);
            game.Host.Tap("ButtonExitGame");
            game.Host.Wait(3f);
            Assert.True(game.Enabled("ButtonCollectBonus"));
            Assert.Null(GameObject.Find("LabelNextBonus"));
        }

        // 3725 s to wait shows 01:02:04 a second after start; the disabled button sends nothing and the server
        // refuses a collect that is not due.
        [Fact]
        public void CountdownIsHhMmSsAndANotDueCollectIsRefused()
        {
            using var game = new Game(null, new ServerOptions { Seed = 7, HourlyBonusPeriod = TimeSpan.FromSeconds(3725) });
            Assert.Equal("Next bonus in 01:02:04", game.Label("LabelNextBonus"));
            long coins = game.Server.Player.Coins;
            DateTime next = game.Server.Player.NextHourly;
            game.Host.Tap("ButtonCollectBonus");
            ((LocoSlotsGameClient)GameClient.Instance).RequestRoomDailyBonusHourlyCollect();
            game.Host.Wait(0.5f);
            Assert.Equal(coins, game.Server.Player.Coins);
            // An unchanged NextHourly shows that the refused collect did not restart the timer.
            Assert.Equal(next, game.Server.Player.NextHourly);
            // The countdown keeps running through the refused request.
            Assert.Equal("Next bonus in 01:02:03", game.Label("LabelNextBonus"));
        }

        // Gold loyalty (x1.5), day 1 with two friends at 100 coins each: friends 2 x (int)(100 / 1.5) = 132.
        [Fact]
        public void DailyBonusPopupCreditsTheComputedTotalOnce()
        {
            using var game = new Game(null, new ServerOptions { Seed = 7, StartLoyaltyPoints = 500 });
            game.Host.Wait(6f);
            const string popup = "PopupLocoDailyBonus/";
            // total adds the 132 friend coins to the wheel prize, scales the sum by the gold
            // factor 1.5 and truncates it with the int cast. For example, a prize of 1000 gives
            // (1000 + 132) * 1.5 = 1698.
            int prize = game.Server.Player.DailyPrize, total = (int)((prize + 132) * 1.5);
            // stop is the wheel angle that brings the prize's slot to the pointer: minus its index
            // times the angle per slot. For example, index 2 on an eight-slot wheel gives -90
            // degrees.
            float stop = -Array.IndexOf(SlotsServer.DailyWheel, prize) * 360f / SlotsServer.DailyWheel.Length;
            // IEEERemainder folds the difference into -180..180, so angles that differ by whole
            // turns still match within half a degree.
            Assert.True(Math.Abs(Math.IEEERemainder(game.Host.Find(popup + "Roulette/Wheel").transform.localEulerAngles.z - stop, 360)) < 0.5);
            Assert.Equal(prize.ToStringLocale(), game.Label(popup + "CollectPanel/LabelBonusAmount"));
            Assert.Equal("132", game.Label(popup + "DailyPanel/LabelFriendsAmount"));
            Assert.Equal("1.5", game.Label(popup + "DailyPanel/LabelLoyaltyAmount"));
            Assert.Equal(total.ToStringLocale(), game.Label(popup + "CollectPanel/LabelTotalAmount"));

            long coins = game.Server.Player.Coins;
            // Accept is tapped twice to check that the total is credited only once.
            game.Host.Tap(popup + "CollectPanel/ButtonAccept");
            game.Host.Tap(popup + "CollectPanel/ButtonAccept");
            game.Host.Wait(1f);
            Assert.Null(GameObject.Find("PopupLocoDailyBonus"));
            Assert.Equal(coins + total, game.Server.Player.Coins);
            Assert.Equal(coins + total, ClientCoins);
        }
    }
}
