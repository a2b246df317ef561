// Stand-in for the SmartFox 2X client's variable interfaces (Variable, UserVariable, RoomVariable).
using Sfs2X.Entities.Data;

namespace Sfs2X.Entities.Variables
{
    public interface Variable
    {
        string Name { get; }
        object Value { get; }
        string GetStringValue();
        ISFSObject GetSFSObjectValue();
    }

    public interface UserVariable : Variable { }

    public interface RoomVariable : UserVariable { }
}
