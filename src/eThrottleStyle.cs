/// <summary>
/// Default aliases style_a and is declared after qty, so qty stays 2.
/// </summary>
public enum eThrottleStyle
{
	style_a	= 0,
	style_b,
	qty,
	Default = style_a
}
