// Stand-in for the game's SmartFox server zone with the slots extension: the settings a host or test can set.
using System;
using System.Collections.Generic;

namespace LocoSlots.Server
{
    public class ServerOptions
    {
        public string Host;
        public int Port = 9933;
        public string Zone = "LocoSlots";
        // Null: a random seed.
        public int? Seed;
        public TimeSpan HourlyBonusPeriod = TimeSpan.FromHours(1);
        public long HourlyBonusCoins = 500;
        public TimeSpan DailyBonusPeriod = TimeSpan.FromHours(24);
        public TimeSpan TournamentLength = TimeSpan.FromMinutes(5);
        public TimeSpan TournamentInfoPeriod = TimeSpan.FromSeconds(10);
        // The server's clock; the host sets it to follow the engine's time.
        public Func<DateTime> Clock = () => DateTime.UtcNow;
        public long PlayerTalsavikId = 1001;
        public long StartCoins = 20000;
        public int StartLevel = 1;
        public long StartLoyaltyPoints;
        public List<RoomDef> Rooms = RoomDef.CreateRooms();
        public int ConnectedFriends = 2;
    }
}
