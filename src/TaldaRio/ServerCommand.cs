using Sfs2X.Core;
using Sfs2X.Entities.Data;

namespace TaldaRio
{
	/// <summary>
	/// A server answer or event as handed to the subscribed handlers.
	/// </summary>
	public class ServerCommand
	{
		public BaseEvent SmartFoxEvent { get; private set; }
		/// <summary>The extension command, or the event type for other events.</summary>
		public string Command { get; private set; }
		/// <summary>The extension response's params (null for other events).</summary>
		public ISFSObject Params { get; private set; }

		public ServerCommand(BaseEvent smartFoxEvent, string command, ISFSObject parameters)
		{
			SmartFoxEvent = smartFoxEvent;
			Command = command;
			Params = parameters;
		}
	}
}
