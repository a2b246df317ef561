// Stand-in for the game's SmartFox server zone with the slots extension: the spin rules (grid, paylines, wilds,
// scatters and free spins, bonus trigger, special scatter, experience).
using System.Collections.Generic;
using System.Linq;
using Sfs2X.Entities.Data;

namespace LocoSlots.Server
{
    public partial class SlotsServer
    {
        public const int Columns = 5, Rows = 3, WildId = 3, StickySpins = 3;

        // Row (0 top) per column for lines 1..20.
        public static readonly int[][] Paylines = {
            new[] { 1, 1, 1, 1, 1 }, new[] { 0, 0, 0, 0, 0 }, new[] { 2, 2, 2, 2, 2 }, new[] { 0, 1, 2, 1, 0 }, new[] { 2, 1, 0, 1, 2 },
            new[] { 0, 0, 1, 2, 2 }, new[] { 2, 2, 1, 0, 0 }, new[] { 1, 0, 0, 0, 1 }, new[] { 1, 2, 2, 2, 1 }, new[] { 1, 0, 1, 2, 1 },
            new[] { 1, 2, 1, 0, 1 }, new[] { 0, 1, 0, 1, 0 }, new[] { 2, 1, 2, 1, 2 }, new[] { 0, 1, 1, 1, 0 }, new[] { 2, 1, 1, 1, 2 },
            new[] { 1, 1, 0, 1, 1 }, new[] { 1, 1, 2, 1, 1 }, new[] { 0, 0, 2, 0, 0 }, new[] { 2, 2, 0, 2, 2 }, new[] { 0, 2, 0, 2, 0 } };

        static SymbolType TypeOf(int id) { return RoomDef.SymbolTypes[id]; }

        // The player's status in the room, without a spin: slot.welcome, and slot.spinScatter when no free spin is pending.
        void AnswerStatus(Session s, string cmd)
        {
            if (s.Room == null) { Answer(s, cmd, new SFSObject()); return; }
            RoomState st = Player.Room(s.Room.Name);
            Answer(s, cmd, Special(Obj("status", Status(s.Room, st)), s.Room, st));
        }

        // slot.spin (free = false) and slot.spinScatter (free = true; only the status when no free spin is pending).
        void Spin(Session s, ISFSObject p, bool free)
        {
            string cmd = free ? "slot.spinScatter" : "slot.spin";
            if (s.Room == null || free && Player.Room(s.Room.Name).State != RoomState.Scatter) { AnswerStatus(s, cmd); return; }
            RoomDef room = s.Room;
            RoomState st = Player.Room(room.Name);
            int lines = free ? st.ScatterLines : p.GetInt("lines"), bet = free ? st.ScatterBet : p.GetInt("bet");
            bool refused = !free && (st.State != RoomState.Idle || lines < 1 || lines > room.MaxLines || !room.Bets.Contains(bet)
                || Player.Coins < (long)lines * bet);
            byte[] grid = refused ? null : p.ContainsKey("fakeSpin") ? FakeGrid(p.GetSFSArray("fakeSpin")) : DrawGrid(room);
            if (grid == null) { Answer(s, cmd, Obj("status", Status(room, st))); return; }

            if (!free) { Player.Coins -= (long)lines * bet; st.LastTotalBet = lines * bet; }
            if (room.StickyWilds) ApplySticky(st, grid);
            st.LastGrid = grid;
            var expanded = new List<int>();
            for (int c = 0; c < Columns && room.ExpandingWilds; c++)
                if (Enumerable.Range(0, Rows).Any(r => grid[c * Rows + r] == WildId)) expanded.Add(c);

            var prizes = new SFSArray();
            long win = PayLines(grid, expanded, lines, bet, prizes);
            int freeSpins = 0;
            int scatters = Count(grid, SymbolType.Scatter), bonuses = Count(grid, SymbolType.Bonus), pieces = Count(grid, SymbolType.Jackpot);
            if (free) { st.ScatterAmount--; }
            if (scatters >= 3)
            {
                freeSpins = RoomDef.Pt[1][System.Math.Min(scatters, 5) - 1];
                prizes.AddSFSObject(Prize(-1, 1, scatters));
                if (!free) { st.ScatterBet = bet; st.ScatterLines = lines; st.ScatterWin = 0; }
                st.ScatterAmount += freeSpins;
            }
            if (room.SpecialPieces > 0)
            {
                if (pieces > 0) prizes.AddSFSObject(Prize(-1, 2, pieces));
                st.Pieces += pieces;
                st.SpecialPrize += (long)lines * bet / 10;
                if (st.Pieces >= room.SpecialPieces) { win += st.SpecialPrize; st.Pieces = 0; st.SpecialPrize = 0; }
            }
            bool bonus = bonuses >= 3;
            if (bonus)
            {
                prizes.AddSFSObject(Prize(-1, 0, bonuses));
                st.Bonus = new BonusGame(room, bet, System.Math.Min(bonuses, 5), Rng);
            }
            if (free) st.ScatterWin += win;
            st.State = bonus ? RoomState.InBonus : st.ScatterAmount > 0 ? RoomState.Scatter : RoomState.Idle;

            Player.Coins += win;
            if (!free) AddExperience((long)lines * bet);
            AddTournamentWin(room, win, free ? 0 : (long)lines * bet);
            var answer = Obj("status", Status(room, st), "grid", grid, "prizes", prizes, "win", win, "bonus", bonus, "expanded", expanded.ToArray());
            if (room.StickyWilds) answer.PutIntArray("stuck", (int[])st.Stuck.Clone());
            Answer(s, cmd, Special(answer, room, st));
            FlushLevelUps();
            PushUserVariables();
            PushTournamentInfo(room);
        }

        static SFSObject Special(SFSObject answer, RoomDef room, RoomState st)
        {
            if (room.SpecialPieces > 0)
                answer.PutSFSObject("specialScatter", Obj("pieces", st.Pieces, "prize", st.SpecialPrize));
            return answer;
        }

        ISFSObject Status(RoomDef room, RoomState st)
        {
            return Obj("state", st.State, "defaultBet", st.LastTotalBet > 0 ? st.LastTotalBet : room.MaxLines * room.Bets[0],
                "betAmounts", room.Bets, "scatterBet", st.ScatterBet, "scatterLines", st.ScatterLines,
                "scatterAmount", st.ScatterAmount, "scatterWin", st.ScatterWin);
        }

        byte[] DrawGrid(RoomDef room)
        {
            int total = Enumerable.Range(0, RoomDef.SymbolTypes.Length).Sum(room.Weight);
            var grid = new byte[Columns * Rows];
            for (int i = 0; i < grid.Length; i++)
            {
                int roll = Rng.Next(total), id = 0;
                while (roll >= room.Weight(id)) roll -= room.Weight(id++);
                grid[i] = (byte)id;
            }
            return grid;
        }

        // fakeSpin: one 3-byte array per column, top row first. Null when a symbol is not one of the machine's.
        static byte[] FakeGrid(ISFSArray columns)
        {
            var grid = new List<byte>();
            for (int c = 0; c < Columns; c++) grid.AddRange(columns.GetByteArray(c).Bytes);
            return grid.All(b => b < RoomDef.SymbolTypes.Length) ? grid.ToArray() : null;
        }

        // Stuck cells stay wild and count down; a count of 1 is released; fresh wilds start at StickySpins.
        static void ApplySticky(RoomState st, byte[] grid)
        {
            for (int i = 0; i < grid.Length; i++)
            {
                if (st.Stuck[i] > 1) { grid[i] = WildId; st.Stuck[i]--; }
                else st.Stuck[i] = grid[i] == WildId ? StickySpins : 0;
            }
        }

        static int Count(byte[] grid, SymbolType type) { return grid.Count(b => TypeOf(b) == type); }

        static ISFSObject Prize(int line, int id, int amount)
        {
            return Obj("line", line, "id", id, "type", (int)TypeOf(id), "amount", amount);
        }

        // Pays lines 1..lines: the first 3+ reels matching from the left, wilds standing for Normal symbols;
        // expanded columns count as all wild. Returns the coins.
        static long PayLines(byte[] grid, List<int> expanded, int lines, int bet, SFSArray prizes)
        {
            long win = 0;
            for (int l = 0; l < lines; l++)
            {
                int[] sym = Enumerable.Range(0, Columns).Select(c => expanded.Contains(c) ? WildId : grid[c * Rows + Paylines[l][c]]).ToArray();
                int wilds = sym.TakeWhile(x => x == WildId).Count(), target = -1, count = 0;
                foreach (int x in sym)
                {
                    if (x == WildId || (TypeOf(x) == SymbolType.Normal && (target == -1 || x == target))) { if (x != WildId) target = x; count++; }
                    else break;
                }
                int wildPay = wilds >= 3 ? RoomDef.Pt[WildId][wilds - 1] : 0;
                int symPay = target >= 0 && count >= 3 ? RoomDef.Pt[target][count - 1] : 0;
                if (wildPay == 0 && symPay == 0) continue;
                bool asWild = wildPay >= symPay;
                ISFSObject prize = Prize(l, sym[0], asWild ? wilds : count);
                if (!asWild && sym[0] == WildId) prize.PutSFSArray("replacements", Arr(new[] { Obj("id", target, "type", (int)TypeOf(target)) }));
                prizes.AddSFSObject(prize);
                win += (long)(asWild ? wildPay : symPay) * bet;
            }
            return win;
        }

        void AddExperience(long exp)
        {
            Player.Exp += exp;
            while (Player.Exp >= PlayerData.ExpToLeave(Player.Level)) LevelUp();
        }
    }
}
