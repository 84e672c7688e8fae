// Stand-in for the SmartFoxServer 2X client library (Sfs2X.Entities.SFSUser): the client keeps one SFSUser
// object per user id, so the same object comes back in every event (the game compares it with SmartFox.MySelf).
using System.Collections.Generic;
using Sfs2X.Entities.Variables;

namespace Sfs2X.Entities
{
	public class SFSUser : User
	{
		readonly Dictionary<string, UserVariable> m_variables = new Dictionary<string, UserVariable>();

		public SFSUser(int id, string name)
		{
			Id = id;
			Name = name;
		}

		public int Id { get; private set; }

		public string Name { get; private set; }

		/// <summary>The variable of that name, or null when the user has not set it.</summary>
		public UserVariable GetVariable(string varName)
		{
			UserVariable v;
			return m_variables.TryGetValue(varName, out v) ? v : null;
		}

		public void SetVariable(UserVariable userVariable)
		{
			m_variables[userVariable.Name] = userVariable;
		}

		public override string ToString()
		{
			return "[User: " + Name + ", Id: " + Id + "]";
		}
	}
}
