/// <summary>
/// A DMEvent subclass that adds string constants for mouse click, down, up, move and exit types;
/// its constructors forward unchanged.
/// </summary>
public class MouseEvent : DMEvent
{
	public static string MOUSE_CLICK = "Mouse Click";

	public static string MOUSE_DOWN = "Mouse Down";

	public static string MOUSE_UP = "Mouse Up";

	public static string MOUSE_MOVE = "Mouse Move";

	public static string MOUSE_EXIT = "Mouse Exit";

	public MouseEvent(string name) : base(name)
	{
	}

	public MouseEvent(string name, object data) : base(name, data)
	{
	}
}
