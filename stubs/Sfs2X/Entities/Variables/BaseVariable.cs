// Stand-in for the SmartFox 2X client's BaseVariable, SFSUserVariable and SFSRoomVariable: a named value.
using Sfs2X.Entities.Data;

namespace Sfs2X.Entities.Variables
{
    public abstract class BaseVariable : Variable
    {
        protected BaseVariable(string name, object val)
        {
            Name = name;
            Value = val;
        }

        public string Name { get; private set; }
        public object Value { get; private set; }

        public string GetStringValue() { return (string)Value; }
        public ISFSObject GetSFSObjectValue() { return (ISFSObject)Value; }
    }

    public class SFSUserVariable : BaseVariable, UserVariable
    {
        public SFSUserVariable(string name, object val) : base(name, val) { }
    }

    public class SFSRoomVariable : BaseVariable, RoomVariable
    {
        public SFSRoomVariable(string name, object val) : base(name, val) { }
    }
}
