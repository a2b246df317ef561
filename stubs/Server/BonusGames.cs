// Stand-in for the game's SmartFox server zone with the slots extension: the three bonus games (single page,
// multi line, multi page) started by 3+ bonus symbols, their picks and their BonusStatus answers.
using System;
using System.Collections.Generic;
using System.Linq;
using Sfs2X.Entities.Data;

namespace LocoSlots.Server
{
    public class BonusGame
    {
        public const int Coins = 0, Multiplicator = 1, Special = 2, Dead = 3, Empty = 4;

        public class Option { public byte Id; public int Type, Reward; public bool Selected; }

        public readonly BonusKind Kind;
        public readonly int Bet, Amount, Multiplier;
        public int Lives, Choices, Line, WinMultiplier = 1;
        public long CoinsSum;
        public bool Finished;
        public readonly List<List<Option>> Pages = new List<List<Option>>();
        public readonly List<ISFSObject> Picks = new List<ISFSObject>();
        readonly HashSet<int> taken = new HashSet<int>();
        readonly int choicesPerPage;
        readonly Random rng;

        public long TotalWin { get { return CoinsSum * WinMultiplier * Bet * Multiplier; } }

        public BonusGame(RoomDef room, int bet, int amount, Random rng)
        {
            Kind = room.Bonus;
            Bet = bet;
            Amount = amount;
            Multiplier = RoomDef.Pt[0][amount - 1];
            this.rng = rng;
            Lives = Kind == BonusKind.SinglePage ? room.BonusLives : -1;
            Choices = Kind == BonusKind.SinglePage ? room.BonusChoices : Kind == BonusKind.MultiPage ? 4 : -1;
            choicesPerPage = Choices;
            if (Kind == BonusKind.SinglePage)
                Pages.Add(MakePage(12, Lives > 0 ? new[] { Dead, Dead, Dead, Multiplicator } : new[] { Special, Multiplicator, Empty, Empty }, 1));
            else if (Kind == BonusKind.MultiLine)
                for (int l = 0; l < 5; l++) Pages.Add(MakePage(4, l == 0 ? new int[0] : new[] { Dead }, l + 1));
            else
                for (int p = 0; p < 3; p++) Pages.Add(MakePage(9, p < 2 ? new[] { Special, Dead, Empty } : new[] { Dead, Empty }, p + 1));
        }

        // A page of count options in random order: the given special types, the rest coin rewards growing with the line.
        List<Option> MakePage(int count, int[] types, int scale)
        {
            var page = new List<Option>();
            for (int i = 0; i < count; i++)
            {
                int type = i < types.Length ? types[i] : Coins;
                int reward = type == Coins ? scale * rng.Next(1, 6) : type == Multiplicator ? 2 : type == Special ? (Kind == BonusKind.SinglePage ? 2 : 0) : 0;
                page.Add(new Option { Type = type, Reward = reward });
            }
            page = page.OrderBy(_ => rng.Next()).ToList();
            for (int i = 0; i < page.Count; i++) page[i].Id = (byte)i;
            return page;
        }

        // One pick at position. Returns false when the pick is not allowed.
        public bool Select(int position)
        {
            List<Option> page = Pages[Line];
            if (Finished || position >= page.Count || taken.Contains(position)) return false;
            Option[] free = page.Where(o => !o.Selected).ToArray();
            Option option = free[rng.Next(free.Length)];
            option.Selected = true;
            taken.Add(position);
            int pickLine = Line;
            if (Choices > 0) Choices--;
            switch (option.Type)
            {
                case Coins: CoinsSum += option.Reward; break;
                case Multiplicator: WinMultiplier *= option.Reward; break;
                case Special:
                    if (Kind == BonusKind.SinglePage) Choices += option.Reward;
                    else NextPage();
                    break;
                case Dead:
                    if (Kind == BonusKind.SinglePage && Lives > 0) Lives--;
                    if (Kind != BonusKind.SinglePage || Lives == 0) Finished = true;
                    break;
            }
            if (Kind == BonusKind.MultiLine && !Finished)
            {
                if (Line == Pages.Count - 1) Finished = true;
                else NextPage();
            }
            if (Choices == 0 && pickLine == Line) Finished = true;
            if (page.All(o => o.Selected) && pickLine == Line) Finished = true;
            Picks.Add(BonusGame.Pick(position, option.Id, pickLine));
            return true;
        }

        void NextPage()
        {
            Line++;
            Choices = choicesPerPage;
            taken.Clear();
        }

        public static ISFSObject Pick(int position, byte id, int line)
        {
            var o = new SFSObject();
            o.PutInt("position", position);
            o.PutByte("selection", id);
            o.PutByteArray("prizes", new Sfs2X.Util.ByteArray(new[] { id }));
            o.PutIntArray("prizesLine", new[] { line });
            return o;
        }

        public static ISFSArray Options(List<BonusGame.Option> page)
        {
            var a = new SFSArray();
            foreach (BonusGame.Option opt in page)
            {
                var o = new SFSObject();
                o.PutByte("id", opt.Id);
                o.PutInt("type", opt.Type);
                o.PutInt("reward", opt.Reward);
                o.PutBool("selected", opt.Selected);
                a.AddSFSObject(o);
            }
            return a;
        }
    }

    public partial class SlotsServer
    {
        SFSObject BonusStatusSFS(BonusGame b)
        {
            var custom = Obj("lives", b.Lives, "choices", b.Choices, "line", b.Line);
            if (b.Kind == BonusKind.SinglePage) custom.PutSFSArray("options", BonusGame.Options(b.Pages[0]));
            else
            {
                var pages = new SFSArray();
                foreach (var page in b.Pages) pages.AddSFSArray(BonusGame.Options(page));
                custom.PutSFSArray("optionsPerLine", pages);
            }
            var status = Obj("initialPot", 0L, "slotPrize", Prize(-1, 0, b.Amount), "custom", custom);
            if (b.Picks.Count > 0)
                status.PutSFSObject("result", Obj("prizes", Arr(b.Picks), "lastPrize", b.Picks[b.Picks.Count - 1],
                    "totalWinCoins", b.TotalWin, "winMultiplier", b.WinMultiplier, "finished", b.Finished));
            return status;
        }

        // Asked only when a bonus game is on the reels.
        void BonusStatus(Session s, ISFSObject p)
        {
            Answer(s, "bonus.status", BonusStatusSFS(Player.Room(s.Room.Name).Bonus));
        }

        void BonusSelect(Session s, ISFSObject p)
        {
            RoomState st = Player.Room(s.Room.Name);
            BonusGame b = st.State != RoomState.InBonus ? null : st.Bonus;
            if (b == null || !b.Select(p.GetInt("option")))
            {
                Answer(s, "bonus.select", b == null ? new SFSObject() : BonusStatusSFS(b));
                return;
            }
            SFSObject answer = BonusStatusSFS(b);
            if (b.Finished)
            {
                st.State = st.ScatterAmount > 0 ? RoomState.Scatter : RoomState.Idle;
                Player.Coins += b.TotalWin;
                AddTournamentWin(s.Room, b.TotalWin, 0);
                answer.PutSFSObject("status", Status(s.Room, st));
            }
            Answer(s, "bonus.select", answer);
            if (b.Finished) { PushUserVariables(); PushTournamentInfo(s.Room); }
        }
    }
}
