public enum PopupType
{
	/// <summary>
	/// Kind of the popup PopUpController shows. InfoPopup is 0, so default(PopupType) is the info
	/// popup (Back confirms it with OnDone). The screens name the same two kinds in their own
	/// words; those names are aliases of InfoPopup (one OK button) and QueryPopUp (yes/no,
	/// confirm).
	/// </summary>
	InfoPopup	= 0,
	QueryPopUp	= 1,
	NoPopUp		= 2,

	INFO					= InfoPopup,
	InfoPopUp				= InfoPopup,
	PopupInfo				= InfoPopup,
	PopUpInfo				= InfoPopup,
	CALLFAIL				= InfoPopup,

	yesno					= QueryPopUp,
	Confirm					= QueryPopUp,
	popup_button_confirm	= QueryPopUp
}
