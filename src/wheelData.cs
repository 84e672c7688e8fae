using UnityEngine;

//! A simple data container class for use by carRacer/carRemote
/*!
 * \sa carRacer, carRemote
 */
public class wheelData
{
	/// <summary>
	/// Holds the per-wheel setup and visual state used by the car scripts.
	/// </summary>
	public float rotation;
	public float maxSteerAngle;
	
	public Transform graphic;
	public bool powered;
	public bool handbraked;
	
	public Vector3 originalRotation;
}
