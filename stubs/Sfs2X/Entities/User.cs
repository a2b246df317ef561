// Stand-in for the SmartFox 2X client's User and SFSUser: a player with its user variables.
using System.Collections.Generic;
using System.Linq;
using Sfs2X.Entities.Variables;

namespace Sfs2X.Entities
{
    public interface User
    {
        int Id { get; }
        string Name { get; }
        List<UserVariable> GetVariables();
        UserVariable GetVariable(string name);
        void SetVariable(UserVariable userVariable);
    }

    public class SFSUser : User
    {
        private readonly Dictionary<string, UserVariable> variables = new Dictionary<string, UserVariable>();

        public SFSUser(int id, string name, bool isItMe = false)
        {
            Id = id;
            Name = name;
            IsItMe = isItMe;
        }

        public int Id { get; private set; }
        public string Name { get; private set; }
        public bool IsItMe { get; internal set; }

        public List<UserVariable> GetVariables() { return variables.Values.ToList(); }

        public UserVariable GetVariable(string name)
        {
            UserVariable v;
            return variables.TryGetValue(name, out v) ? v : null;
        }

        // A null variable deletes it, as in the real client.
        public void SetVariable(UserVariable userVariable)
        {
            if (userVariable.IsNull()) variables.Remove(userVariable.Name);
            else variables[userVariable.Name] = userVariable;
        }

        public override string ToString()
        {
            return "[User: " + Name + ", Id: " + Id + ", isMe: " + IsItMe + "]";
        }
    }
}
