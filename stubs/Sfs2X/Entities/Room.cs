// Stand-in for the SmartFox 2X client's Room and SFSRoom: a room with its users and room variables.
using System.Collections.Generic;
using System.Linq;
using Sfs2X.Entities.Variables;

namespace Sfs2X.Entities
{
    public interface Room
    {
        int Id { get; }
        string Name { get; }
        bool IsGame { get; set; }
        List<RoomVariable> GetVariables();
        RoomVariable GetVariable(string name);
        void SetVariable(RoomVariable roomVariable);
    }

    public class SFSRoom : Room
    {
        private readonly Dictionary<string, RoomVariable> variables = new Dictionary<string, RoomVariable>();

        public SFSRoom(int id, string name, string groupId = "default")
        {
            Id = id;
            Name = name;
            GroupId = groupId;
            UserList = new List<User>();
        }

        public int Id { get; private set; }
        public string Name { get; private set; }
        public string GroupId { get; private set; }
        public bool IsGame { get; set; }
        public int MaxUsers { get; set; }
        public List<User> UserList { get; private set; }

        public List<RoomVariable> GetVariables() { return variables.Values.ToList(); }

        public RoomVariable GetVariable(string name)
        {
            RoomVariable v;
            return variables.TryGetValue(name, out v) ? v : null;
        }

        // A null variable deletes it, as in the real client.
        public void SetVariable(RoomVariable roomVariable)
        {
            if (roomVariable.IsNull()) variables.Remove(roomVariable.Name);
            else variables[roomVariable.Name] = roomVariable;
        }

        public override string ToString()
        {
            return "[Room: " + Name + ", Id: " + Id + ", GroupId: " + GroupId + "]";
        }
    }
}
