// Stand-in for the SmartFox 2X client's SmartFox class: talks to an in-process server found in ServerDirectory
// instead of a socket; server pushes are queued and dispatched by ProcessEvents() on the caller's thread.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Variables;
using Sfs2X.Requests;
using Sfs2X.Util;

namespace Sfs2X
{
    public class SmartFox
    {
        private readonly Queue<BaseEvent> queue = new Queue<BaseEvent>();
        private readonly Dictionary<string, EventListenerDelegate> listeners = new Dictionary<string, EventListenerDelegate>();
        private IServerConnection connection;

        public SmartFox()
        {
            JoinedRooms = new List<Room>();
            RoomList = new List<Room>();
        }

        public User MySelf { get; set; }
        public Room LastJoinedRoom { get; set; }
        public List<Room> JoinedRooms { get; private set; }
        public List<Room> RoomList { get; private set; }

        public Room GetRoomById(int id) { return RoomList.FirstOrDefault(r => r.Id == id); }

        public void Connect(string host, int port)
        {
            if (connection != null) return;
            IServerEndpoint endpoint = ServerDirectory.Find(host, port);
            if (endpoint != null) connection = endpoint.Accept(Push);
            var args = new Dictionary<string, object> { { "success", connection != null } };
            if (connection == null) args["errorMessage"] = "No server at " + host + ":" + port;
            Push(new SFSEvent(SFSEvent.CONNECTION, args));
        }

        public void Disconnect()
        {
            if (connection == null) return;
            connection.Close();
            connection = null;
            Push(new SFSEvent(SFSEvent.CONNECTION_LOST, new Dictionary<string, object> { { "reason", "manual" } }));
        }

        // Like the real client, a request sent while disconnected is dropped.
        public void Send(IRequest request)
        {
            if (connection == null) return;
            var leave = request as LeaveRoomRequest;
            if (leave != null && leave.Room == null) leave.Room = LastJoinedRoom;
            connection.Send(request);
        }

        public void AddEventListener(string eventType, EventListenerDelegate listener)
        {
            EventListenerDelegate current;
            listeners.TryGetValue(eventType, out current);
            listeners[eventType] = current + listener;
        }

        public void RemoveAllEventListeners()
        {
            listeners.Clear();
        }

        // Called by the server (any thread) for each event it sends to this client.
        private void Push(BaseEvent evt)
        {
            lock (queue) queue.Enqueue(evt);
        }

        // Dispatches the events queued before this call, in order.
        public void ProcessEvents()
        {
            int count;
            lock (queue) count = queue.Count;
            for (int i = 0; i < count; i++)
            {
                BaseEvent evt;
                lock (queue) evt = queue.Dequeue();
                Dispatch(evt);
            }
        }

        private void Dispatch(BaseEvent evt)
        {
            Apply(evt);
            EventListenerDelegate listener;
            if (listeners.TryGetValue(evt.Type, out listener) && listener != null) listener(evt);
        }

        // Updates the client's own state from an event before listeners see it.
        private void Apply(BaseEvent evt)
        {
            object val;
            User user = evt.Params.TryGetValue("user", out val) ? val as User : null;
            Room room = evt.Params.TryGetValue("room", out val) ? val as Room : null;
            switch (evt.Type)
            {
                case SFSEvent.LOGIN:
                    MySelf = user;
                    if (user is SFSUser) ((SFSUser)user).IsItMe = true;
                    break;
                case SFSEvent.CONNECTION_LOST:
                    connection = null;
                    Reset();
                    break;
                case SFSEvent.ROOM_JOIN:
                    room = Track(room);
                    evt.Params["room"] = room;
                    if (!JoinedRooms.Contains(room)) JoinedRooms.Add(room);
                    LastJoinedRoom = room;
                    break;
                case SFSEvent.USER_EXIT_ROOM:
                    if (user == null || MySelf == null || user.Id != MySelf.Id || room == null) break;
                    room = GetRoomById(room.Id) ?? room;
                    evt.Params["room"] = room;
                    JoinedRooms.Remove(room);
                    if (LastJoinedRoom == room) LastJoinedRoom = null;
                    break;
                case SFSEvent.USER_VARIABLES_UPDATE:
                    if (user == null) break;
                    User local = MySelf != null && MySelf.Id == user.Id ? MySelf : user;
                    evt.Params["user"] = local;
                    evt.Params["changedVars"] = ApplyVariables(evt, user.GetVariables().Cast<Variable>(),
                        n => user.GetVariable(n), v => local.SetVariable((UserVariable)v));
                    break;
                case SFSEvent.ROOM_VARIABLES_UPDATE:
                    if (room == null) break;
                    Room target = Track(room, false);
                    evt.Params["room"] = target;
                    evt.Params["changedVars"] = ApplyVariables(evt, room.GetVariables().Cast<Variable>(),
                        n => room.GetVariable(n), v => target.SetVariable((RoomVariable)v));
                    break;
            }
        }

        private void Reset()
        {
            MySelf = null;
            LastJoinedRoom = null;
            JoinedRooms.Clear();
            RoomList.Clear();
        }

        // The client's own copy of a room: the one it already knows by id, else the sent one, added to the list.
        // replace: a sent room replaces the known one (on join it carries the fresh state).
        private Room Track(Room sent, bool replace = true)
        {
            Room known = GetRoomById(sent.Id);
            if (known != null && !replace) return known;
            if (known != null)
            {
                RoomList[RoomList.IndexOf(known)] = sent;
                int j = JoinedRooms.IndexOf(known);
                if (j >= 0) JoinedRooms[j] = sent;
                if (LastJoinedRoom == known) LastJoinedRoom = sent;
            }
            else RoomList.Add(sent);
            return sent;
        }

        // "changedVars" holds variable names (values read from the sent user/room) or Variable objects; missing, all
        // the sent object's variables changed. Sets each on the client's own object; listeners get the names.
        private static List<string> ApplyVariables(BaseEvent evt, IEnumerable<Variable> all,
            System.Func<string, Variable> byName, System.Action<Variable> set)
        {
            object val;
            IEnumerable changed = evt.Params.TryGetValue("changedVars", out val) ? val as IEnumerable : null;
            var names = new List<string>();
            foreach (object item in changed ?? all)
            {
                Variable v = item as Variable ?? byName((string)item);
                names.Add(v != null ? v.Name : (string)item);
                if (v != null) set(v);
            }
            return names;
        }
    }
}
