/// <summary>
/// Analytics event tags numbered from 0. TellatixMoreChecked reuses RatrodMoreChecked's value 1, so
/// both tags are the same value, and Favorite_Vehicle continues at 2 with no gap.
/// </summary>
public enum eLocalyticsEventTag
{
	FavoriteDriftMode,
	RatrodMoreChecked,
	TellatixMoreChecked = RatrodMoreChecked,
	Favorite_Vehicle,
	FavoriteTrack,
	Favorite_Upgrade,
	Favorite_Customization,
	ExitRaceEvent,
	InGameMainSettings,
	InGameAdjustControl,
	Favorite_Social_Share,
	Mode_Career,
	Mode_Tournament,
	Mode_Multiplayer,
	SpeedShop,
	Settings_Main,
	Settings_Audio,
	LanguageSettings,
	ProfileSettings,
	Bonus,
	Partners,
	Credits,
	Terms,
	Congrats_Tournament,
	Congrats_Career,
	Race_Results,
	Vehicle_Snapshot,
	Mode_Tutorial,
	SoundTrack,
	Tutorial,
	UpgradeLite
}
