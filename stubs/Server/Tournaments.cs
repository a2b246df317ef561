// Stand-in for the game's SmartFox server zone with the slots extension: one running slot tournament per room,
// with bots (negative ids) and the player; ranking, pot, prize bands, finish and history.
using System;
using System.Collections.Generic;
using System.Linq;
using Sfs2X.Entities.Data;

namespace LocoSlots.Server
{
    public class TournamentState
    {
        public class Entry { public long Id; public int Level; public double Won; public double Rate; }

        // Prize bands: first and last position, share of the pot in percent.
        public static readonly int[][] Bands = { new[] { 1, 1, 30 }, new[] { 2, 2, 20 }, new[] { 3, 3, 12 }, new[] { 4, 4, 8 },
            new[] { 5, 5, 6 }, new[] { 6, 8, 4 }, new[] { 9, 10, 3 } };

        public RoomDef Room;
        public int Number;
        public DateTime End, LastUpdate, LastInfo;
        public double Pot;
        public int MinLevel = 1, MaxLevel = 100, MinToEnter = 500;
        public bool Subscribed;
        public Entry Player;
        public readonly List<Entry> Bots = new List<Entry>();

        public string Name { get { return "Tournament " + Room.Name + " #" + Number; } }

        public long PrizeFor(int position)
        {
            int[] band = Bands.FirstOrDefault(b => b[0] <= position && position <= b[1]);
            return band == null ? 0 : (long)(Pot * band[2] / 100);
        }

        // Ranked entries (bots and the player once he reached MinToEnter), best first.
        public List<Entry> Ranking()
        {
            var all = Bots.Where(b => b.Won >= MinToEnter).ToList();
            if (Player.Won >= MinToEnter) all.Add(Player);
            return all.OrderByDescending(e => (long)e.Won).ThenBy(e => e.Id).ToList();
        }
    }

    public partial class SlotsServer
    {
        readonly Dictionary<string, TournamentState> tournaments = new Dictionary<string, TournamentState>();
        readonly List<ISFSObject> tournamentHistory = new List<ISFSObject>();
        ISFSObject lastWinners = new SFSObject();

        public TournamentState GetTournament(string room) { return tournaments[room]; }

        void StartTournament(RoomDef room, int number)
        {
            var t = new TournamentState { Room = room, Number = number, End = Now + Options.TournamentLength, LastUpdate = Now, LastInfo = Now };
            t.Pot = 10000 * (1 + room.Level / 5);
            t.Player = new TournamentState.Entry { Id = Player.TalsavikId };
            for (int i = 1; i <= 8; i++)
                t.Bots.Add(new TournamentState.Entry { Id = -i, Level = room.Level + Rng.Next(0, 10), Rate = Rng.Next(1, 20) * t.MinToEnter / 300.0 });
            tournaments[room.Name] = t;
        }

        void TickTournaments()
        {
            foreach (TournamentState t in tournaments.Values.ToList())
            {
                DateTime until = Now < t.End ? Now : t.End;
                double seconds = Math.Max(0, (until - t.LastUpdate).TotalSeconds);
                // Bots win coins at their own rate; a tenth of what they play goes to the pot.
                foreach (var bot in t.Bots) { bot.Won += bot.Rate * seconds; t.Pot += bot.Rate * seconds / 10; }
                t.LastUpdate = until;
                if (Now >= t.End) FinishTournament(t);
                else if (t.Subscribed && Now - t.LastInfo >= TimeSpan.FromSeconds(10)) PushTournamentInfo(t.Room);
            }
        }

        void FinishTournament(TournamentState t)
        {
            List<TournamentState.Entry> ranking = t.Ranking();
            var winners = new List<ISFSObject>();
            for (int i = 0; i < ranking.Count; i++)
            {
                long prize = t.PrizeFor(i + 1);
                winners.Add(PlayerSFS(t, ranking[i], i + 1));
                if (ranking[i] == t.Player) Player.Coins += prize;
            }
            var finish = Obj("tournament", TournamentSFS(t), "winners", Arr(winners), "ranking", RankingSFS(t, ranking));
            if (t.Subscribed) PushAll("slotTournament.finish", finish, s => s.Room == t.Room);
            lastWinners = finish;
            tournamentHistory.Insert(0, Obj("tournament", TournamentSFS(t), "winners", Arr(winners), "end", ToMillis(t.End)));
            StartTournament(t.Room, t.Number + 1);
            tournaments[t.Room.Name].Subscribed = t.Subscribed;
            if (ranking.Contains(t.Player)) PushUserVariables();
        }

        // A spin's or bonus's win counts for the player; a tenth of the bet feeds the pot.
        void AddTournamentWin(RoomDef room, long win, long bet)
        {
            TournamentState t = tournaments[room.Name];
            if (t.Subscribed) t.Player.Won += win;
            t.Pot += bet / 10.0;
        }

        void PushTournamentInfo(RoomDef room)
        {
            TournamentState t = tournaments[room.Name];
            t.LastInfo = Now;
            PushAll("slotTournament.info", TournamentInfo(room), s => s.Room == room);
        }

        ISFSObject TournamentSFS(TournamentState t)
        {
            return Obj("name", t.Name, "remainingTime", (long)Math.Max(0, (t.End - Now).TotalMilliseconds),
                "players", t.Bots.Count + (t.Subscribed ? 1 : 0), "pot", (long)t.Pot, "minLevel", t.MinLevel, "maxLevel", t.MaxLevel,
                "minToEnter", t.MinToEnter, "prizesNumber", TournamentState.Bands.Last()[1], "lastUpdate", ToMillis(t.LastUpdate));
        }

        ISFSObject PlayerSFS(TournamentState t, TournamentState.Entry e, int position)
        {
            bool me = e == t.Player;
            return Obj("id", e.Id, "nickName", me ? Player.Name : null, "level", me ? Player.Level : e.Level, "wonCoins", (long)e.Won,
                "isRanking", e.Won >= t.MinToEnter, "position", position, "prize", t.PrizeFor(position));
        }

        ISFSArray RankingSFS(TournamentState t, List<TournamentState.Entry> ranking)
        {
            return Arr(ranking.Select((e, i) => PlayerSFS(t, e, i + 1)));
        }

        ISFSObject TournamentInfo(RoomDef room)
        {
            TournamentState t = tournaments[room.Name];
            List<TournamentState.Entry> ranking = t.Ranking();
            var prizes = TournamentState.Bands.Select(b => Obj("prize", t.PrizeFor(b[0]), "minPosition", b[0], "maxPosition", b[1]));
            return Obj("tournament", TournamentSFS(t), "player", PlayerSFS(t, t.Player, ranking.IndexOf(t.Player) + 1),
                "prizes", Arr(prizes), "ranking", RankingSFS(t, ranking));
        }

        // Its answer is the info push; every room the client enters has a tournament.
        void TournamentSubscribe(Session s, ISFSObject p)
        {
            tournaments[s.Room.Name].Subscribed = true;
            PushTournamentInfo(s.Room);
        }

        void TournamentList(Session s, ISFSObject p)
        {
            var list = tournaments.Values.Where(t => t.Room == s.Room).Select(TournamentSFS);
            Answer(s, "slotTournament.list", Obj("tournaments", Arr(list)));
        }

        void ListAllTournaments(Session s, ISFSObject p)
        {
            Answer(s, "room.listTournaments", Obj("tournaments", Arr(tournaments.Values.Select(TournamentSFS))));
        }

        void TournamentPrizesWinners(Session s, ISFSObject p)
        {
            Answer(s, "slotTournament.prizesWinners", Obj("winners", lastWinners.GetSFSArray("winners") ?? new SFSArray()));
        }

        void TournamentHistory(Session s, ISFSObject p)
        {
            long from = p.GetLong("from"), until = p.ContainsKey("until") ? p.GetLong("until") : long.MaxValue;
            int limit = p.ContainsKey("limit") ? p.GetInt("limit") : int.MaxValue;
            var list = tournamentHistory.Where(h => h.GetLong("end") >= from && h.GetLong("end") <= until).Take(limit);
            Answer(s, "slotTournament.listHistory", Obj("tournaments", Arr(list)));
        }
    }
}
