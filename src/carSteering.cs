/*
 * Holds the base steering state for platform subclasses: m_horizontal is written by SetSteering
 * and read through SteerValue, and Update does nothing here. It also offers an epsilon float
 * comparison and an exponential low-pass filter for acceleration vectors.
 */
using UnityEngine;

public class carSteering 
{
	protected carBase m_playerRef;
	protected float m_horizontal;

	protected static float ACCELEROMRTER_DEAD_ZONE = 0.05f;
	protected static float AccelerometerUpdateInterval = 1.0f / 60.0f;
	protected static float LowPassKernelWidthInSeconds = 1.0f;
	/// <summary>
	/// (1/60)/1 is about 0.0167, so each filter call moves the filtered value about 1.7% of the way
	/// toward the new sample.
	/// </summary>
	private float LowPassFilterFactor = AccelerometerUpdateInterval / LowPassKernelWidthInSeconds;
	private Vector3 lowPassValue = Vector3.zero;
	
	public virtual void SetSteering(float value)
	{
        m_horizontal = value;
	}
	
	public virtual float SteerValue
	{
		get{ return m_horizontal;}
	}


    //--------------UPDATE---------------------------
    public virtual void Update()
	{
	
	}
	
	protected bool isEqual(float a, float b)
	{
		if(a >= b-float.Epsilon && a <= b+ float.Epsilon )
			return true;			
		
		return false;
	}

    protected Vector3 LowPassFilterAccelerometer(Vector3 acceleration)
    {
        lowPassValue = Vector3.Lerp(lowPassValue, acceleration, LowPassFilterFactor);
        return lowPassValue;
    }


    
}
