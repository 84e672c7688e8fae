// Stand-in for the Prime31 plug-ins' error (Prime31.P31Error) handed to failure callbacks.
namespace Prime31
{
	public class P31Error
	{
		public P31Error(string message)
		{
			this.message = message;
		}

		public string message;

		public override string ToString()
		{
			return message;
		}
	}
}
