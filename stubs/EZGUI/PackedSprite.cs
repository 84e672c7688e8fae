// Replacement for the EZGUI UI toolkit: a plain sprite with animations; playing one only records its index.
public class PackedSprite : SpriteRoot
{
	private int m_playingAnim = -1;

	// Index of the animation last played, -1 for none.
	public int PlayingAnim
	{
		get { return m_playingAnim; }
	}

	public void PlayAnim(int index)
	{
		m_playingAnim = index;
	}
}
