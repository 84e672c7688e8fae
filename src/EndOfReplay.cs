using UnityEngine;

/// <summary>
/// Put on the GameController when the end-of-race replay starts. A Recorder sends it "Skip" when
/// its playback ends; it then sends targetMessage to targetListener once and removes itself.
/// </summary>
public class EndOfReplay : MonoBehaviour
{
	public GameObject targetListener;
	public string targetMessage;

	private bool m_hasSkipped = false;

	public void Skip()
	{
		// Several cars replay at once and each one's Recorder sends Skip; only the first counts.
		if (m_hasSkipped)
		{
			return;
		}

		m_hasSkipped = true;

		if (targetListener)
		{
			targetListener.SendMessage(targetMessage, SendMessageOptions.DontRequireReceiver);
		}

		Destroy(this);
	}
}
