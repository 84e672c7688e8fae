/// <summary>
/// Settings screens 1 to 4 after None (0), with qty equal to 5.
/// </summary>
public enum eOptionState {
	None				= 0,   
	GameSettingsState	= 1,
	AudioSettingsState	= 2,
	ProfileState		= 3,
	LanguageState		= 4,
	
	qty
}
