// Replacement for the EZGUI UI toolkit: a sprite's mesh, here only the handle through which it is hidden or shown.
public class SpriteMesh
{
	private SpriteRoot m_sprite;

	public SpriteMesh(SpriteRoot sprite)
	{
		m_sprite = sprite;
	}

	public void Hide(bool tf)
	{
		m_sprite.Hide(tf);
	}

	public bool IsHidden()
	{
		return m_sprite.IsHidden();
	}
}
