// Replacement for the EZGUI UI toolkit: a button that, in the toolkit, also switches UI panels; the game only uses
// it as a button.
public class UIBtnChangePanel : UIButton
{
}
