// Stand-in for the game's SmartFox server zone with the slots extension: its player and room tables.
using System;
using System.Collections.Generic;
using System.Linq;
using Sfs2X.Entities.Data;

namespace LocoSlots.Server
{
    public enum RoomType { Normal = 0, MiniSlots = 1, Fake = 2 }
    public enum SymbolType { Normal = 0, Scatter = 1, Wild = 2, Bonus = 3, Jackpot = 4 }
    public enum BonusKind { SinglePage = 0, MultiLine = 1, MultiPage = 2 }

    public class RoomDef
    {
        public string Name;
        public RoomType Type;
        public int Level;
        public bool Active = true, CanJoin = true, IsBaseRoom;
        public int MaxLines = 20;
        public int[] Bets;
        public BonusKind Bonus;
        public int BonusLives = -1, BonusChoices = -1;
        public bool ExpandingWilds, StickyWilds;
        public int SpecialPieces;   // 0: no special scatter tab in this room

        public string ImageResource { get { return "graphicsResources/mobile/locoslots/rooms/" + Name + "/cover"; } }

        // Symbols: 0 Bonus, 1 Scatter, 2 Jackpot (special scatter piece), 3 Wild, 4..11 Normal (4..6 high).
        public static readonly SymbolType[] SymbolTypes = { SymbolType.Bonus, SymbolType.Scatter, SymbolType.Jackpot, SymbolType.Wild,
            SymbolType.Normal, SymbolType.Normal, SymbolType.Normal, SymbolType.Normal, SymbolType.Normal, SymbolType.Normal, SymbolType.Normal, SymbolType.Normal };
        public static readonly int[][] Pt = {
            new[] { 0, 0, 1, 2, 3 }, new[] { 0, 0, 5, 10, 20 }, new[] { 0, 0, 0, 0, 0 }, new[] { 0, 0, 50, 200, 1000 },
            new[] { 0, 0, 30, 100, 400 }, new[] { 0, 0, 25, 80, 300 }, new[] { 0, 0, 20, 60, 200 },
            new[] { 0, 0, 10, 30, 100 }, new[] { 0, 0, 8, 25, 80 }, new[] { 0, 0, 6, 20, 60 }, new[] { 0, 0, 5, 15, 50 }, new[] { 0, 0, 5, 10, 40 } };
        // Draw weight of each symbol on a reel cell; the Jackpot only lands in special scatter rooms.
        static readonly int[] Weights = { 2, 3, 3, 3, 5, 6, 7, 10, 11, 12, 13, 14 };

        public int Weight(int symbol) { return symbol == 2 && SpecialPieces == 0 ? 0 : Weights[symbol]; }

        public ISFSObject ToSFS()
        {
            var o = new SFSObject();
            o.PutUtfString("name", Name);
            o.PutInt("type", (int)Type);
            o.PutBool("active", Active);
            o.PutBool("canJoin", CanJoin);
            o.PutInt("level", Level);
            o.PutInt("maxLines", MaxLines);
            o.PutBool("isBaseRoom", IsBaseRoom);
            o.PutUtfString("imageResource", ImageResource);
            return o;
        }

        public static ISFSObject SlotMachineSFS()
        {
            var objects = new SFSArray();
            for (int id = 0; id < SymbolTypes.Length; id++)
            {
                var o = new SFSObject();
                o.PutInt("id", id);
                o.PutInt("type", (int)SymbolTypes[id]);
                o.PutIntArray("pt", Pt[id]);
                objects.AddSFSObject(o);
            }
            var sm = new SFSObject();
            sm.PutSFSArray("objects", objects);
            sm.PutIntArray("lines", SlotsServer.Paylines.SelectMany(l => l).ToArray());
            return sm;
        }

        public static List<RoomDef> CreateRooms()
        {
            int[] low = { 1, 2, 5, 10, 20, 50 }, high = { 5, 10, 20, 50, 100, 200, 500 };
            return new List<RoomDef> {
                new RoomDef { Name = "room1", Level = 1, MaxLines = 10, Bets = low, Bonus = BonusKind.SinglePage, BonusLives = 3, SpecialPieces = 5, IsBaseRoom = true },
                new RoomDef { Name = "room2", Level = 1, Bets = low, Bonus = BonusKind.MultiLine },
                new RoomDef { Name = "room3", Level = 3, Bets = low, Bonus = BonusKind.MultiPage, ExpandingWilds = true },
                new RoomDef { Name = "room4", Level = 5, Bets = low, Bonus = BonusKind.SinglePage, BonusChoices = 5, StickyWilds = true },
                new RoomDef { Name = "room5", Level = 8, Bets = high, Bonus = BonusKind.MultiLine, StickyWilds = true },
                new RoomDef { Name = "room6", Level = 12, Bets = high, Bonus = BonusKind.MultiPage, ExpandingWilds = true },
                new RoomDef { Name = "room7", Level = 16, Bets = high, Bonus = BonusKind.SinglePage, BonusChoices = 5 },
                new RoomDef { Name = "room8", Level = 20, Bets = high, Bonus = BonusKind.MultiPage, SpecialPieces = 8 },
                new RoomDef { Name = "room9", Level = 2, Type = RoomType.MiniSlots, Bets = low },
                new RoomDef { Name = "room10", Level = 25, Type = RoomType.Fake, Active = false, CanJoin = false, Bets = high },
            };
        }
    }

    // The player's slot state in one room.
    public class RoomState
    {
        public const int Idle = 0, Scatter = 1, InBonus = 2;
        public int State;
        public int ScatterBet, ScatterLines, ScatterAmount;
        public long ScatterWin;
        public int LastTotalBet;
        public int[] Stuck = new int[15];
        public int Pieces;
        public long SpecialPrize;
        public BonusGame Bonus;
        public byte[] LastGrid;
    }

    public class PlayerData
    {
        static readonly string[] LoyaltyTitles = { "Bronze", "Silver", "Gold", "Platinum", "Diamond", "Double Diamond" };
        static readonly double[] LoyaltyMults = { 1.0, 1.2, 1.5, 2.0, 2.5, 3.0 };
        static readonly long[] LoyaltyPointsNeeded = { 0, 100, 500, 2000, 10000, 50000 };

        public long TalsavikId = 1001;
        public string Name;
        public long Coins;
        public int Level = 1;
        public long Exp;
        public long LoyaltyPoints;
        public DateTime NextHourly;
        public DateTime NextDaily;
        public int DailyPrize = -1;     // drawn once per due day, -1: not drawn yet
        public int DailyStreak = 1;     // 1-based day in the DailyBonus panel
        public readonly Dictionary<string, RoomState> Rooms = new Dictionary<string, RoomState>();
        public readonly HashSet<string> Unlocked = new HashSet<string>();

        // Loyalty range 1..6 from the loyalty points (purchases add them).
        public int LoyaltyIndex
        {
            get { int i = LoyaltyPointsNeeded.Length; while (LoyaltyPoints < LoyaltyPointsNeeded[i - 1]) i--; return i; }
        }
        public string LoyaltyTitle { get { return LoyaltyTitles[LoyaltyIndex - 1]; } }
        public double LoyaltyMult { get { return LoyaltyMults[LoyaltyIndex - 1]; } }

        // Total experience needed to leave level L.
        public static long ExpToLeave(int level) { return 1000L * level * (level + 1) / 2; }

        public RoomState Room(string name)
        {
            RoomState st;
            if (!Rooms.TryGetValue(name, out st)) Rooms[name] = st = new RoomState();
            return st;
        }
    }
}
