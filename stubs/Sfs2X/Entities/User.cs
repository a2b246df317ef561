// Stand-in for the SmartFox 2X client's User and SFSUser: a player with its user variables.
using System.Collections.Generic;
using Sfs2X.Entities.Variables;

namespace Sfs2X.Entities
{
    public interface User
    {
        string Name { get; }
        UserVariable GetVariable(string name);
        void SetVariable(UserVariable userVariable);
    }

    public class SFSUser : User
    {
        private readonly Dictionary<string, UserVariable> variables = new Dictionary<string, UserVariable>();

        public SFSUser(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        public UserVariable GetVariable(string name)
        {
            // An unknown name throws KeyNotFoundException here; the real client returns null.
            return variables[name];
        }

        public void SetVariable(UserVariable userVariable)
        {
            variables[userVariable.Name] = userVariable;
        }
    }
}
