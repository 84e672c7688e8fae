using UnityEngine;

/// <summary>
/// One received state of a remote car: where it was, how it was turned, and the network time
/// (ms) it was sent at. carRemote buffers them newest first to interpolate between them.
/// </summary>
public class NetworkTransform
{
	private Vector3 m_position;
	private Quaternion m_rotation;
	private double m_timeStamp;

	public NetworkTransform(Vector3 position, Quaternion rotation, double timeStamp)
	{
		m_position = position;
		m_rotation = rotation;
		m_timeStamp = timeStamp;
	}

	public Vector3 Position { get { return m_position; } }

	public Quaternion Rotation { get { return m_rotation; } }

	public double TimeStamp { get { return m_timeStamp; } }
}
