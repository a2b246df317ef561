// Stand-in for the game's SmartFox server zone with the slots extension: the hourly and daily bonus clocks,
// the coin store packs and purchases, and level ups.
using System;
using System.Collections.Generic;
using System.Linq;
using Sfs2X.Entities.Data;

namespace LocoSlots.Server
{
    public partial class SlotsServer
    {
        public const int DailyDays = 5, ConnectedFriends = 2;
        public static readonly int[] DailyWheel = { 500, 1000, 1500, 2000, 3000, 5000, 7500, 10000 };
        // productId, amount, multiplier (0: none), loyalty points, price.
        public static readonly object[][] Packs = {
            new object[] { "coins_pack1", 150000, 2, 500, "$49.99" }, new object[] { "coins_pack2", 60000, 0, 200, "$19.99" },
            new object[] { "coins_pack3", 25000, 2, 100, "$9.99" }, new object[] { "coins_pack4", 10000, 0, 40, "$4.99" },
            new object[] { "coins_pack5", 4000, 0, 15, "$1.99" } };

        void HourlyInfo(Session s, ISFSObject p)
        {
            Answer(s, "room.dailyBonusHourlyInfo", Obj("nextTimeCollection", Now >= Player.NextHourly ? 0L : ToMillis(Player.NextHourly)));
        }

        void HourlyCollect(Session s, ISFSObject p)
        {
            bool ready = Now >= Player.NextHourly;
            if (ready)
            {
                Player.Coins += 500 * Player.Level;
                Player.NextHourly = Now + Options.HourlyBonusPeriod;
            }
            Answer(s, "room.dailyBonusHourlyCollect", Obj("nextTimeCollection", ToMillis(Player.NextHourly)));
            if (ready) PushUserVariables();
        }

        int CoinsPerFriend(int day) { return 100 * day; }

        void DailyBonusInfo(Session s, ISFSObject p)
        {
            bool due = Now >= Player.NextDaily;
            if (due && Player.DailyPrize < 0) Player.DailyPrize = DailyWheel[Rng.Next(DailyWheel.Length)];
            var days = new SFSArray();
            for (int day = 1; day <= DailyDays; day++)
                days.AddSFSObject(Obj("friends", day == Player.DailyStreak ? ConnectedFriends : -1, "coinsPerFriend", CoinsPerFriend(day)));
            var wheel = new SFSArray();
            foreach (int slice in DailyWheel) wheel.AddInt(slice);
            Answer(s, "lobby.dailybonus", Obj("grantBonus", !due, "nextCollection", ToMillis(Player.NextDaily),
                "prize", Math.Max(Player.DailyPrize, 0), "wheel", wheel, "days", days));
        }

        // Credits (prize + friends bonus) * loyalty multiplier, computed as the popup does, once per due day.
        void DailyBonusCollect(Session s, ISFSObject p)
        {
            float mult = (float)Player.LoyaltyMult;
            int expected = (int)((Player.DailyPrize + ConnectedFriends * (int)(CoinsPerFriend(Player.DailyStreak) / mult)) * mult);
            bool ok = Now >= Player.NextDaily && Player.DailyPrize >= 0 && p.GetInt("coins") == expected;
            if (ok)
            {
                Player.Coins += expected;
                Player.NextDaily = Now + TimeSpan.FromHours(24);
                Player.DailyPrize = -1;
                Player.DailyStreak = Player.DailyStreak % DailyDays + 1;
            }
            Answer(s, "lobby.dailybonusCollect", Obj("coins", Player.Coins, "success", ok));
            if (ok) PushUserVariables();
        }

        void CurrencyPacks(Session s, ISFSObject p)
        {
            var packs = Packs.Select(pk => Obj("productId", pk[0], "amount", pk[1], "multiplier", pk[2], "loyaltyPoints", pk[3], "price", pk[4]));
            var methods = new SFSArray();
            methods.AddUtfString("appstore");
            Answer(s, "store.currencyPacks", Obj("paymentMethods", methods, "packs", Arr(packs)));
        }

        // Credits a pack only for a receipt the billing stand-in issued (each receipt once).
        void Purchase(Session s, ISFSObject p)
        {
            string productId = p.GetUtfString("productId");
            object[] pack = Packs.First(pk => (string)pk[0] == productId);
            bool ok = Billing.AppStore.Verify(p.GetUtfString("receipt"), productId);
            if (ok)
            {
                Player.Coins += (int)pack[1];
                Player.LoyaltyPoints += (int)pack[3];
            }
            Answer(s, "store.purchase", Obj("result", ok ? "completed" : "failed"));
            if (ok) PushUserVariables();
        }

        readonly List<ISFSObject> levelUps = new List<ISFSObject>();

        // Credits the level's reward; the event ("l" level, "ben" rewards as PopupLocoLevelUp reads them) follows the spin answer.
        void LevelUp()
        {
            Player.Level++;
            int reward = 1000 * Player.Level;
            Player.Coins += reward;
            levelUps.Add(Obj("l", Player.Level, "ben", Arr(new[] { Obj("de", "lobby.coins", "int", reward) })));
        }

        void FlushLevelUps()
        {
            foreach (ISFSObject levelUp in levelUps) PushAll("user.levelUp", levelUp);
            levelUps.Clear();
        }
    }
}
