// Stand-in for the SmartFox 2X client's BaseEvent and EventListenerDelegate: an event type with its parameters.
using System.Collections.Generic;

namespace Sfs2X.Core
{
    public delegate void EventListenerDelegate(BaseEvent evt);

    public class BaseEvent
    {
        public BaseEvent(string type, IDictionary<string, object> args)
        {
            Type = type;
            Params = args;
        }

        public string Type { get; private set; }
        public IDictionary<string, object> Params { get; private set; }
    }
}
