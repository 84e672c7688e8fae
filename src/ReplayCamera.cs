/*
 * A replay camera linked to a previous and a next camera through write-only properties.
 * GetClosestCamera compares this camera's distance to a reference transform with that of one
 * neighbour, chosen by direction. It returns the neighbour only if it is strictly nearer, so a tie
 * keeps this camera.
 */
using UnityEngine;

public class ReplayCamera : MonoBehaviour
{
	private ReplayCamera m_prevCamera;

	private ReplayCamera m_nextCamera;

	public ReplayCamera PreviousCamera
	{
		set
		{
			this.m_prevCamera = value;
		}
	}

	public ReplayCamera NextCamera
	{
		set
		{
			this.m_nextCamera = value;
		}
	}

	public ReplayCamera GetClosestCamera(Transform reference, bool isForward)
	{
		float num = Vector3.Distance(base.camera.transform.position, reference.position);
		if (isForward)
		{
			float num2 = Vector3.Distance(this.m_nextCamera.camera.transform.position, reference.position);
			if (num2 < num)
			{
				return this.m_nextCamera;
			}
		}
		else
		{
			float num3 = Vector3.Distance(this.m_prevCamera.camera.transform.position, reference.position);
			if (num3 < num)
			{
				return this.m_prevCamera;
			}
		}
		return this;
	}
}
