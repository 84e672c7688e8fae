// Replacement for the EZGUI UI toolkit: the knob of a slider, a button that shows the slider's focus state.
public class UIScrollKnob : UIButton
{
}
