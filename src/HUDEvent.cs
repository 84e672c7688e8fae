/// <summary>
/// A DMEvent subclass with no added members; its constructors forward unchanged.
/// </summary>
public class HUDEvent : DMEvent
{
	public HUDEvent(string name) : base(name)
	{
	}

	public HUDEvent(string name, object data) : base(name, data)
	{
	}
}
