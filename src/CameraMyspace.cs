/*
 * Elevated overview camera at fixed offsets along the car's axes, aimed after the base collision
 * step at a point above the car. CanBeActive refuses the view while the car's track percentage
 * lies inside any range listed for the current track type. Activation runs the collision step once
 * and switches the light shader.
 */
using UnityEngine;

public class CameraMyspace : CameraBase
{
	public float m_rightOffset = 7.2f;
	public float m_forwardOffset = 34.94f;
	public float m_upOffset = 34f;
	public float m_rotateAngleY = 3.4f;
	public float m_rotateAngleX = 0.73f;
	public float m_YOffset = 0.5f;

    /// <summary>
    /// Rows are indexed by CONST.TRACK_TYPE, and CanBeActive reads each row's eight entries as four
    /// inclusive start/end pairs of track percentage.
    /// </summary>
    private static int[,] c_arNoMyspaceZones = new int[,] //Layout types (in app)
        { 
            { 18, 20, 34, 35, 38, 42, 57, 62 }, 
            { 12, 14,  0,  0,  0,  0,  0,  0 }, 
            { 60, 62,  0,  0,  0,  0,  0,  0 }, 
            { 76, 87,  0,  0,  0,  0,  0,  0 }, 
            {  4, 12, 61, 71,  0,  0,  0,  0 },
            { 10, 13, 25, 29, 34, 39, 54, 58 }, 
            { 63, 66,  0,  0,  0,  0,  0,  0 },
            { 17, 19, 22, 25, 27, 36, 44, 47 }, 
            {  3,  5, 42, 45, 50, 53, 98,100 }, 
            { 21, 26, 58, 66,  0,  0,  0,  0 }, 
            { 14, 22, 65, 86,  0,  0,  0,  0 }, 
            {  2,  4, 12, 15, 39, 42, 55, 59 },
            {  0,  0,  0,  0,  0,  0,  0,  0 }
        };

	// Use this for initialization
	protected override void StartImpl() 
	{
		// iPhone 5 layouts aim a full unit above the car, while every other layout uses 0.5.
		if(CONST.GAME_UI == UIType.UIIphone5
		   || CONST.GAME_UI == UIType.UIIphone5Retina)
			m_YOffset = 1;
		else if(CONST.GAME_UI == UIType.UIIpad
		        || CONST.GAME_UI == UIType.UIIpadRetina)
			m_YOffset = 0.5f;
		else 
			m_YOffset = 0.5f;
	}

	protected override void UpdateImpl()
	{
	}

    protected override void UpdateCollisionDetect(float speed)
    {
        base.UpdateCollisionDetect(speed);
		// Aiming happens after the base step, so this LookAt decides the final view direction.
		Camera.main.transform.LookAt(m_car.transform.position +m_car.transform.up * m_YOffset);
    }

	protected override Vector3 GetGoalPosition()
	{
		return m_car.transform.position
			+ m_car.transform.right * m_rightOffset
				+ m_car.transform.forward * m_forwardOffset
					+ m_car.transform.up * m_upOffset;
	}

    protected override bool HasLensFlares()
    {
        return true;
    }

    protected override bool HasVolumetricLight()
    {
        return true;
    }

    protected override void OnActivateImpl()
    {
        UpdateCollisionDetect(3000);

        // Sets a light shader variant for this view on every activation.
        m_car.SetLightSystemShader(Shader.Find("Ratrod/Lights/NoOffset"));
    }

    /// <summary>
    /// Example: for a row starting 12, 14, a track percentage of 13 returns false, while 20 passes
    /// that pair.
    /// </summary>
    public bool CanBeActive()
    {
        int trackPerc = m_car.GetCurrentTrackPercent();
        // GetLength(1) is 8, so four pairs are checked.
        for (int i = 0; i < c_arNoMyspaceZones.GetLength(1) / 2; i++)
        {
            if (trackPerc >= c_arNoMyspaceZones[(int)CONST.TRACK_TYPE,i * 2] &&
                trackPerc <= c_arNoMyspaceZones[(int)CONST.TRACK_TYPE,i * 2 + 1])
                return false;
        }

        return true;
    }
}
