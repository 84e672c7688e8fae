// Replacement for the EZGUI UI toolkit: a plain sprite with animations; nothing is drawn, so playing one does nothing.
public class PackedSprite : SpriteRoot
{
	public void PlayAnim(int index)
	{
	}
}
