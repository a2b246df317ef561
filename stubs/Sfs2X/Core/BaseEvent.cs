// Stand-in for the SmartFox 2X client's BaseEvent and EventListenerDelegate: an event type with its parameters.
using System.Collections.Generic;

namespace Sfs2X.Core
{
    public delegate void EventListenerDelegate(BaseEvent evt);

    public class BaseEvent
    {
        public BaseEvent(string type, IDictionary<string, object> args = null)
        {
            Type = type;
            Params = args ?? new Dictionary<string, object>();
        }

        public string Type { get; set; }
        public IDictionary<string, object> Params { get; set; }

        public override string ToString()
        {
            return Type + " " + string.Join(", ", Params);
        }
    }
}
