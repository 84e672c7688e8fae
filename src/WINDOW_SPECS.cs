using UnityEngine;

public class WINDOW_SPECS
{
    /// <summary>
    /// Alpha 0.7 gives every window colour the same translucency.
    /// </summary>
    private static readonly Color[] arAllWindowColors = new Color[]
    {
        new Color(0.50f, 0.50f, 0.50f, 0.7f), // Grey
        new Color(0.90f, 0.90f, 0.90f, 0.7f), // Pink
        new Color(0.95f, 0.03f, 0.03f, 0.7f), // Red
        new Color(0.60f, 0.03f, 0.03f, 0.7f), // Dark red
        new Color(0.94f, 0.36f, 0.09f, 0.7f), // Orange
        new Color(0.9f, 0.58f, 0.04f, 0.7f), // Yellow and Orange
        new Color(0.11f, 0.75f, 0.08f, 0.7f), // Soft Green
        new Color(0.07f, 0.5f, 0.07f, 0.7f), // Hard Green
        new Color(0f, 0.70f, 0.70f, 0.7f), // Turquoise        
        new Color(0.2f, 0.75f, 0.9f, 0.7f), // Light Blue
        new Color(0.0f, 0.55f, 0.9f, 0.7f), // Blue
        new Color(0.55f, 0.34f, 0.72f, 0.7f), // Purple        
        new Color(0.4f, 0.16f, 0.7f, 0.7f), // Dark Purple
        new Color(1f, 0.35f, 0.85f, 0.7f), // Hot Pink        
        new Color(0.06f, 0.06f, 0.06f, 0.7f), // Dark		
    };
	
	public static int GetWindowColorCount()
	{
		return GetWindowColors().Length;
	}

	public static Color[] GetWindowColors()
	{
		return arAllWindowColors;
	}
}
