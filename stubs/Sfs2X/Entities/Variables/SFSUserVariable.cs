// Stand-in for the SmartFoxServer 2X client library (Sfs2X.Entities.Variables.SFSUserVariable): a user variable
// holding a string, int, bool or double.
namespace Sfs2X.Entities.Variables
{
	public class SFSUserVariable : UserVariable
	{
		public SFSUserVariable(string name, object val)
		{
			Name = name;
			Value = val;
		}

		public string Name { get; private set; }

		public object Value { get; private set; }

		public string GetStringValue()
		{
			return Value == null ? null : Value.ToString();
		}

		public override string ToString()
		{
			return "[UVar: " + Name + ", value: " + Value + "]";
		}
	}
}
