// Stand-in for the SmartFox 2X client's SmartFox class: talks to an in-process server found in ServerDirectory
// instead of a socket; server pushes are queued and dispatched by ProcessEvents() on the caller's thread.
using System.Collections.Generic;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Requests;
using Sfs2X.Util;

namespace Sfs2X
{
    public class SmartFox
    {
        private readonly Queue<BaseEvent> queue = new Queue<BaseEvent>();
        private readonly Dictionary<string, EventListenerDelegate> listeners = new Dictionary<string, EventListenerDelegate>();
        private IServerConnection connection;

        public User MySelf { get; set; }
        public Room LastJoinedRoom { get; set; }

        // The host starts the server before the game connects to it.
        public void Connect(string host, int port)
        {
            connection = ServerDirectory.Find(host, port).Accept(Push);
            Push(new SFSEvent(SFSEvent.CONNECTION, new Dictionary<string, object> { { "success", true } }));
        }

        public void Disconnect()
        {
            connection.Close();
        }

        public void Send(IRequest request)
        {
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
            if (listeners.TryGetValue(evt.Type, out listener)) listener(evt);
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
                    break;
                case SFSEvent.ROOM_JOIN:
                    LastJoinedRoom = room;
                    break;
                case SFSEvent.USER_EXIT_ROOM:
                    LastJoinedRoom = null;
                    break;
                // "changedVars" holds the names of the variables to copy from the sent user to the client's own.
                case SFSEvent.USER_VARIABLES_UPDATE:
                    evt.Params["user"] = MySelf;
                    foreach (string name in (List<string>)evt.Params["changedVars"]) MySelf.SetVariable(user.GetVariable(name));
                    break;
            }
        }
    }
}
