// Stand-in for the game's SmartFox server zone with the slots extension: the zone, its sessions and the command
// dispatch. Registered in Sfs2X.Util.ServerDirectory; every answer is computed from the request and the state.
using System;
using System.Collections.Generic;
using System.Linq;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;
using Sfs2X.Requests;
using Sfs2X.Util;

namespace LocoSlots.Server
{
    public partial class SlotsServer : IServerEndpoint
    {
        class Session : IServerConnection
        {
            public SlotsServer Server;
            public Action<BaseEvent> Push;
            public RoomDef Room;
            /// <summary>
            /// Send hands the request straight to the server on the calling thread, so every answer
            /// and push is delivered before Send returns, whereas SmartFox carries requests over a
            /// socket and answers them later.
            /// </summary>
            public void Send(IRequest request) { Server.Receive(this, request); }
            public void Close() { lock (Server.sync) Server.sessions.Remove(this); }
        }

        readonly object sync = new object();
        readonly List<Session> sessions = new List<Session>();
        readonly Dictionary<string, Action<Session, ISFSObject>> commands;

        public ServerOptions Options { get; private set; }
        public PlayerData Player { get; private set; }
        public List<RoomDef> Rooms { get; private set; }
        public ISFSObject LastAdminResponse { get; private set; }
        public DateTime Now { get { return Options.Clock(); } }
        public long NowMillis { get { return ToMillis(Now); } }
        public Random Rng { get; private set; }

        public SlotsServer(ServerOptions options)
        {
            Options = options;
            Rng = Options.Seed.HasValue ? new Random(Options.Seed.Value) : new Random();
            Rooms = Options.Rooms;
            Player = new PlayerData { Coins = Options.StartCoins, Level = Options.StartLevel, LoyaltyPoints = Options.StartLoyaltyPoints };
            Player.Exp = Player.Level > 1 ? PlayerData.ExpToLeave(Player.Level - 1) : 0;
            Player.NextHourly = Now + Options.HourlyBonusPeriod;
            Player.NextDaily = Now;
            foreach (RoomDef room in Rooms.Where(r => r.Type == RoomType.Normal)) StartTournament(room, 1);
            commands = new Dictionary<string, Action<Session, ISFSObject>> {
                { "room.list", RoomList }, { "room.join", JoinRoom },
                { "room.unlock", RoomUnlock }, { "room.dailyBonusHourlyInfo", HourlyInfo },
                { "room.dailyBonusHourlyCollect", HourlyCollect }, { "room.listTournaments", ListAllTournaments },
                { "slot.spin", (s, p) => Spin(s, p, false) }, { "slot.spinScatter", (s, p) => Spin(s, p, true) },
                { "slot.welcome", (s, p) => AnswerStatus(s, "slot.welcome") },
                { "bonus.status", BonusStatus }, { "bonus.select", BonusSelect },
                { "slotTournament.subscribe", TournamentSubscribe }, { "slotTournament.list", TournamentList },
                { "slotTournament.prizesWinners", TournamentPrizesWinners }, { "slotTournament.listHistory", TournamentHistory },
                { "lobby.dailybonus", DailyBonusInfo }, { "lobby.dailybonusCollect", DailyBonusCollect },
                { "store.currencyPacks", CurrencyPacks }, { "store.purchase", Purchase },
                { "admin.command", (s, p) => Answer(s, "admin.command", p) },
                { "admin.response", (s, p) => LastAdminResponse = p },
            };
        }

        public static long ToMillis(DateTime t) { return (long)(t - DateTime.UnixEpoch).TotalMilliseconds; }

        public void Start()
        {
            ServerDirectory.Register(Options.Host, Options.Port, this);
        }

        public void Stop()
        {
            ServerDirectory.Unregister(Options.Host, Options.Port);
        }

        public IServerConnection Accept(Action<BaseEvent> push)
        {
            var session = new Session { Server = this, Push = push };
            lock (sync) sessions.Add(session);
            return session;
        }

        // Runs the clock-driven work: tournament bots, ends and info pushes (the host calls it each frame).
        public void Tick()
        {
            lock (sync) TickTournaments();
        }

        void Receive(Session s, IRequest request)
        {
            lock (sync)
            {
                TickTournaments();
                // Only login, extension and leave-room requests are handled in this stub; any
                // other request type is dropped with no event, unlike SmartFox, which answers its
                // whole request set.
                if (request is LoginRequest) Login(s, (LoginRequest)request);
                else if (request is ExtensionRequest) Extension(s, (ExtensionRequest)request);
                else if (request is LeaveRoomRequest) LeaveRoom(s);
            }
        }

        // Every command the client sends has a handler.
        void Extension(Session s, ExtensionRequest request)
        {
            commands[request.Command](s, request.Params);
        }

        void Login(Session s, LoginRequest request)
        {
            Player.Name = request.UserName;
            var data = new SFSObject();
            data.PutLong("serverTime", NowMillis);
            Event(s, SFSEvent.LOGIN, "user", MakeUser(), "data", data);
        }

        SFSUser MakeUser()
        {
            var user = new SFSUser(Player.Name);
            foreach (UserVariable v in UserVariables()) user.SetVariable(v);
            return user;
        }

        List<UserVariable> UserVariables()
        {
            return new List<UserVariable> {
                new SFSUserVariable("tid", (int)Player.TalsavikId), new SFSUserVariable("name", Player.Name),
                new SFSUserVariable("coins", (double)Player.Coins), new SFSUserVariable("level", Player.Level),
                new SFSUserVariable("exp", (double)Player.Exp), new SFSUserVariable("loyaltyIndex", Player.LoyaltyIndex),
                new SFSUserVariable("loyaltyTitle", Player.LoyaltyTitle), new SFSUserVariable("loyaltyMult", Player.LoyaltyMult) };
        }

        // Sends the player's variables to every session after coins, level or experience change.
        void PushUserVariables()
        {
            // changedVars always names all eight variables here, whether or not they changed,
            // unlike SmartFox, which lists only the variables that were changed or created.
            foreach (Session s in sessions)
                Event(s, SFSEvent.USER_VARIABLES_UPDATE, "user", MakeUser(), "changedVars", UserVariables().Select(v => v.Name).ToList());
        }

        RoomDef FindRoom(string name) { return Rooms.FirstOrDefault(r => r.Name == name); }

        void RoomList(Session s, ISFSObject p)
        {
            var rooms = new SFSArray();
            foreach (RoomDef room in Rooms) rooms.AddSFSObject(RoomSFS(room));
            Answer(s, "room.list", Obj("rooms", rooms));
        }

        ISFSObject RoomSFS(RoomDef room)
        {
            ISFSObject o = room.ToSFS();
            if (Player.Unlocked.Contains(room.Name)) o.PutBool("canJoin", true);
            return o;
        }

        // The client joins only the rooms it shows enabled (normal, active, open, level reached).
        void JoinRoom(Session s, ISFSObject p)
        {
            RoomDef room = FindRoom(p.GetUtfString("roomName"));
            s.Room = room;
            var sfsRoom = new SFSRoom(room.Name) { IsGame = true };
            sfsRoom.SetVariable(new SFSRoomVariable("r", RoomSFS(room)));
            sfsRoom.SetVariable(new SFSRoomVariable("sm", RoomDef.SlotMachineSFS()));
            Event(s, SFSEvent.ROOM_JOIN, "room", sfsRoom);
        }

        void LeaveRoom(Session s)
        {
            s.Room = null;
            // The exit event carries no "user" or "room" parameter in this stub, unlike SmartFox,
            // whose USER_EXIT_ROOM names both the user who left and the room.
            Event(s, SFSEvent.USER_EXIT_ROOM);
        }

        void RoomUnlock(Session s, ISFSObject p)
        {
            RoomDef room = FindRoom(p.GetUtfString("roomName"));
            bool ok = room != null && room.Active && Player.Level >= room.Level;
            if (ok) Player.Unlocked.Add(room.Name);
            Answer(s, "room.unlock", Obj("roomName", p.GetUtfString("roomName"), "success", ok));
        }

        // ---- sending helpers ----

        void Event(Session s, string type, params object[] keyValues)
        {
            var args = new Dictionary<string, object>();
            for (int i = 0; i < keyValues.Length; i += 2) args[(string)keyValues[i]] = keyValues[i + 1];
            s.Push(new SFSEvent(type, args));
        }

        void Answer(Session s, string cmd, ISFSObject data)
        {
            Event(s, SFSEvent.EXTENSION_RESPONSE, "cmd", cmd, "params", data);
        }

        // Pushes to every session (the server keeps one player).
        void PushAll(string cmd, ISFSObject data, Func<Session, bool> where = null)
        {
            foreach (Session s in sessions.Where(x => where == null || where(x)).ToList()) Answer(s, cmd, data);
        }

        // Builds an SFSObject from key/value pairs of int, long, bool, string, int[], byte[], ISFSObject or ISFSArray.
        static SFSObject Obj(params object[] kv)
        {
            var o = new SFSObject();
            for (int i = 0; i < kv.Length; i += 2)
            {
                string k = (string)kv[i];
                switch (kv[i + 1])
                {
                    case int v: o.PutInt(k, v); break;
                    case long v: o.PutLong(k, v); break;
                    case bool v: o.PutBool(k, v); break;
                    case string v: o.PutUtfString(k, v); break;
                    case int[] v: o.PutIntArray(k, v); break;
                    case byte[] v: o.PutByteArray(k, new ByteArray(v)); break;
                    case ISFSObject v: o.PutSFSObject(k, v); break;
                    case ISFSArray v: o.PutSFSArray(k, v); break;
                    case null: o.PutNull(k); break;
                }
            }
            return o;
        }

        static SFSArray Arr(IEnumerable<ISFSObject> items)
        {
            var a = new SFSArray();
            foreach (ISFSObject o in items) a.AddSFSObject(o);
            return a;
        }
    }
}
