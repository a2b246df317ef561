// Stand-in for the SmartFox 2X client's requests: each carries its data, readable by the in-process server.
using Sfs2X.Entities;
using Sfs2X.Entities.Data;

namespace Sfs2X.Requests
{
    public interface IRequest { }

    public class LoginRequest : IRequest
    {
        public LoginRequest(string userName, string password, string zoneName, ISFSObject parameters)
        {
            // Keeps only the user name, unlike the real request.
            UserName = userName;
        }

        public string UserName { get; private set; }
    }

    public class ExtensionRequest : IRequest
    {
        public ExtensionRequest(string extCmd, ISFSObject parameters, Room room)
        {
            // Ignores room, unlike the real request.
            Command = extCmd;
            Params = parameters;
        }

        public string Command { get; private set; }
        public ISFSObject Params { get; private set; }
    }

    public class LeaveRoomRequest : IRequest
    {
        public LeaveRoomRequest(Room room)
        {
            Room = room;
        }

        public Room Room { get; internal set; }
    }
}
