/*
 * Pairs a SmartFox event with the parameter object that came with it, both read-only from outside.
 */
using Sfs2X.Core;
using Sfs2X.Entities.Data;

namespace TaldaRio
{
	public class ServerCommand
	{
		public BaseEvent SmartFoxEvent { get; private set; }
		/// <summary>Null for other events than extension responses.</summary>
		public ISFSObject Params { get; private set; }

		public ServerCommand(BaseEvent smartFoxEvent, ISFSObject parameters)
		{
			SmartFoxEvent = smartFoxEvent;
			Params = parameters;
		}
	}
}
