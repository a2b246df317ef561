// Stand-in for the SmartFox 2X client's variable interfaces (Variable, UserVariable, RoomVariable) and VariableType.
using Sfs2X.Entities.Data;

namespace Sfs2X.Entities.Variables
{
    public enum VariableType { NULL, BOOL, INT, DOUBLE, STRING, OBJECT, ARRAY }

    public interface Variable
    {
        string Name { get; }
        object Value { get; }
        string GetStringValue();
        ISFSObject GetSFSObjectValue();
        bool IsNull();
    }

    public interface UserVariable : Variable { }

    public interface RoomVariable : UserVariable { }
}
