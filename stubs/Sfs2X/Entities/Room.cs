// Stand-in for the SmartFox 2X client's Room and SFSRoom: a room with its room variables.
using System.Collections.Generic;
using Sfs2X.Entities.Variables;

namespace Sfs2X.Entities
{
    public interface Room
    {
        string Name { get; }
        bool IsGame { get; }
        RoomVariable GetVariable(string name);
    }

    public class SFSRoom : Room
    {
        private readonly Dictionary<string, RoomVariable> variables = new Dictionary<string, RoomVariable>();

        public SFSRoom(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
        public bool IsGame { get; set; }

        public RoomVariable GetVariable(string name)
        {
            // An unknown name throws KeyNotFoundException here; the real client returns null.
            return variables[name];
        }

        public void SetVariable(RoomVariable roomVariable)
        {
            variables[roomVariable.Name] = roomVariable;
        }
    }
}
