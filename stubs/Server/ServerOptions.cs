// Stand-in for the game's SmartFox server zone with the slots extension: the settings a host or test can set.
using System;
using System.Collections.Generic;

namespace LocoSlots.Server
{
    public class ServerOptions
    {
        public string Host;
        public int Port = 9933;
        // Null: a random seed.
        public int? Seed;
        public TimeSpan HourlyBonusPeriod = TimeSpan.FromHours(1);
        public TimeSpan TournamentLength = TimeSpan.FromMinutes(5);
        // The server's clock; the host sets it to follow the engine's time.
        public Func<DateTime> Clock;
        public long StartCoins = 20000;
        public int StartLevel = 1;
        public long StartLoyaltyPoints;
        public List<RoomDef> Rooms = RoomDef.CreateRooms();
    }
}
