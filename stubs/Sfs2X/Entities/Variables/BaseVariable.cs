// Stand-in for the SmartFox 2X client's BaseVariable, SFSUserVariable and SFSRoomVariable: a named, typed value.
using System;
using Sfs2X.Entities.Data;

namespace Sfs2X.Entities.Variables
{
    public abstract class BaseVariable : Variable
    {
        protected BaseVariable(string name, object val)
        {
            Name = name;
            Value = val;
            Type = TypeOf(val);
        }

        public string Name { get; private set; }
        public VariableType Type { get; private set; }
        public object Value { get; private set; }

        public string GetStringValue() { return (string)Value; }
        public ISFSObject GetSFSObjectValue() { return (ISFSObject)Value; }
        public bool IsNull() { return Type == VariableType.NULL; }

        // Only the types a SmartFox variable can carry; anything else is refused like the real client does.
        private static VariableType TypeOf(object val)
        {
            if (val == null) return VariableType.NULL;
            if (val is bool) return VariableType.BOOL;
            if (val is int) return VariableType.INT;
            if (val is double) return VariableType.DOUBLE;
            if (val is string) return VariableType.STRING;
            if (val is ISFSObject) return VariableType.OBJECT;
            if (val is ISFSArray) return VariableType.ARRAY;
            throw new ArgumentException("Unsupported variable type: " + val.GetType().Name + " (use bool, int, double, string, SFSObject or SFSArray)");
        }

        public override string ToString()
        {
            return "[Var: " + Name + ", type: " + Type + ", value: " + Value + "]";
        }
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
