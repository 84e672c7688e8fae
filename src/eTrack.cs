public enum eTrack
{
	/// <summary>
	/// current is -1, which sits outside the range 0 to qty of the real tracks.
	/// </summary>
	current		=-1,	//SPECTATOR - currently active track
	
	/// <summary>
	/// Values are implicit, so reordering the tracks renumbers them.
	/// </summary>
	canyon2		= 0,	//SPECTATOR
	sanfrancisco2,		//SPECTATOR
	japan2,			//SPECTATOR
	sanfrancisco3,		//SPECTATOR
	alps2,				//SPECTATOR
	alps1,
	canyon3,		//SPECTATOR
	alps3,			//SPECTATOR
	japan1,
	sanfrancisco1,
	japan3,			//SPECTATOR
	canyon1,
	parking,
	
  qty
}
