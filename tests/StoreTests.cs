/*
 * Tests open the coin store from the lobby and compare its bands with SlotsServer.Packs, then
 * check buying, badges and the VIP sprite. Purchases go through Billing.AppStore, whose AnswerPaid
 * flag decides whether a buy is paid. Game.Dispose resets the flag, so each test starts unpaid.
 */
using System.Linq;
using LocoSlots.Server;
using TaldaRio;
using TaldaRio.Extensions;
using UnityEngine;
using Xunit;

namespace LocoSlots.Tests
{
    public class StoreTests
    {
        const string Band = "PopupStoreLocoSlots/Bands/Band";

        /// <summary>
        /// Boots a Game and opens the store; the caller owns the Game and must dispose it.
        /// </summary>
        static Game OpenStore(ServerOptions options = null)
        {
            var game = new Game(null, options);
            game.Host.Tap("ButtonBuyCoins");
            game.Host.Wait(1f);
            return game;
        }

        [Fact]
        public void StoreListsTheServersPacksAndOnlyAPaidBuyCreditsThePackOnce()
        {
            using var game = OpenStore();
            // There is one band per server pack, counted as direct children of Bands.
            Assert.Equal(SlotsServer.Packs.Length, game.Host.Find("PopupStoreLocoSlots/Bands").transform.Cast<Transform>().Count());
            for (int i = 0; i < SlotsServer.Packs.Length; i++)
            {
                // Pack fields by position: index 1 is the coin amount and index 4 the price text.
                Assert.Equal(((int)SlotsServer.Packs[i][1]).ToStringLocale(), game.Label(Band + (i + 1) + "/LabelValue"));
                Assert.Equal(SlotsServer.Packs[i][4], game.Label(Band + (i + 1) + "/ButtonBuy/LabelPrice"));
            }
            long coins = game.Server.Player.Coins;
            game.Host.Tap(Band + "1/ButtonBuy");
            game.Host.Wait(1f);
            // While AnswerPaid is false, a buy credits nothing on either the server or the client.
            Assert.Equal(coins, game.Server.Player.Coins);
            Assert.Equal(coins, GameClient.Instance.Player.UserVariables.Coins);

            Billing.AppStore.AnswerPaid = true;
            game.Host.Tap(Band + "1/ButtonBuy");
            game.Host.Wait(1f);
            // A paid buy adds pack 0's amount exactly once.
            coins += (int)SlotsServer.Packs[0][1];
            Assert.Equal(coins, game.Server.Player.Coins);
            Assert.Equal(coins, GameClient.Instance.Player.UserVariables.Coins);
            game.Host.Tap("PopupStoreLocoSlots/ButtonClose");
            game.Host.Wait(1f);
            Assert.Null(GameObject.Find("PopupStoreLocoSlots"));
        }

        // Row 1 "BestValue", row 3 "MostPopular", others no badge; a multiplier shows amount / multiplier and "2X1".
        [Fact]
        public void BandShowsBadgeOldValueMultiplierAndLoyaltyPoints()
        {
            using var game = OpenStore();
            Assert.Equal("BestValue", game.Sprite(Band + "1/SpriteBestValue"));
            Assert.Equal("75,000", game.Label(Band + "1/LabelOldValue"));
            Assert.Equal("2X1", game.Label(Band + "1/Sprite2x1/Label2x1"));
            Assert.Equal("MostPopular", game.Sprite(Band + "3/SpriteBestValue"));
            Assert.Equal("12,500", game.Label(Band + "3/LabelOldValue"));
            // Band 2 has no badge, old value or multiplier, but still shows its loyalty points.
            Assert.All(new[] { "SpriteBestValue", "LabelOldValue", "Sprite2x1" }, name => Assert.Null(GameObject.Find(Band + "2/" + name)));
            Assert.Equal("+200 Loyalty Points", game.Label(Band + "2/LabelLoyaltyPoints"));
        }

        [Theory]
        [InlineData(0, "Vip_bronze")]
        [InlineData(2000, "Vip_platinum")]
        [InlineData(50000, "Vip_doublediamond")]
        public void VipBadgeFollowsTheLoyaltyRange(long loyaltyPoints, string badge)
        {
            // The starting loyalty points alone decide which VIP sprite the store button shows.
            using var game = OpenStore(new ServerOptions { Seed = 7, StartLoyaltyPoints = loyaltyPoints });
            Assert.Equal(badge, game.Sprite("PopupStoreLocoSlots/ButtonVIP"));
        }
    }
}
