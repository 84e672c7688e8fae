/*
 * Animates a car's blob shadow toward a "SUN" object. Four clips that never advance by themselves
 * are scrubbed each frame by setting their normalizedTime and weight from the sun's direction and
 * height relative to the shadow. Awake removes the component and its Animation when dynamic
 * shadows are off. Start finds the sun or makes one, configures the clips, gets the parent's
 * carBase and picks the shadow shader and a track-dependent alpha. LateUpdate places the shadow at
 * the car's pose while a wheel is on the ground, otherwise on the ground found by a downward
 * raycast.
 */
using UnityEngine;

public class ShadowControl : MonoBehaviour
{
	/// <summary>
	/// Values index arAnimations; anim_qty is the clip count used by the loop in Start.
	/// </summary>
	private enum eShadowAnimation
	{
		anim_front = 0,
		anim_left  = 1,
		anim_rear  = 2,
		anim_right = 3,
		
		anim_qty
	};
	
	/// <summary>
	/// Clip names in eShadowAnimation order; the Animation component is looked up by these names.
	/// </summary>
	private static string[] arAnimations = {"front", "left", "rear", "right"};

	private carBase m_car;
    private Animation m_shadowAnimation;
    private GameObject m_sun;
	
	//*****************************************************
    //*****************************************************
    //*****************************************************
    void Awake ()
    {
        m_shadowAnimation = gameObject.GetComponent(typeof(Animation)) as Animation;
        if(!QUALITY_SPECS.HasDynamicShadow ())
        {
            // Both the Animation and this component are removed when the quality settings disable
            // dynamic shadows.
            Destroy(m_shadowAnimation);
            Destroy(this);
            return;
        }
    }

	
	//*****************************************************
    //*****************************************************
    //*****************************************************
    void Start ()
    {		
        // Found by exact name; if absent, a FakeSun 100 units above the shadow lights it from
        // straight overhead.
        m_sun = GameObject.Find("SUN");
        if(!m_sun)
        {
            Debug.LogWarning("SUN gameobject missing ... creating fake sun.");
            m_sun = new GameObject("FakeSun");
            m_sun.transform.position = gameObject.transform.position + new Vector3(0,100,0);
        }

        // Each clip gets layer 10, blending, full weight, clamping and speed 0, so only the
        // normalizedTime set in Update picks its pose.
        for(int i = 0; i < (int)eShadowAnimation.anim_qty; i++)
        {
            m_shadowAnimation[arAnimations[i]].layer = 10;
            m_shadowAnimation[arAnimations[i]].blendMode = AnimationBlendMode.Blend;
            m_shadowAnimation[arAnimations[i]].enabled = true;
            m_shadowAnimation[arAnimations[i]].weight = 1.0f;
            m_shadowAnimation[arAnimations[i]].wrapMode = WrapMode.ClampForever;
			m_shadowAnimation[arAnimations[i]].speed = 0.0f;
        }
		

		// The shadow must be a child of the car; LateUpdate does nothing when no carBase is found.
		m_car 				= transform.parent.GetComponent<carBase>();


		// SHADOW COLOUR BASED ON TRACK
		sTrackSpec track = TRACKS.GetTrackSpec (eTrack.current);
		Renderer r = gameObject.GetComponentInChildren<Renderer>();
		if(r)
		{	
			// Menu scenes use a fixed shader; in game the name comes from the quality settings.
			// Editing sharedMaterial changes every renderer that shares it.
			if (GameManager.Instance.IsInMenu) {
				r.sharedMaterial.shader = Shader.Find("Tellatix/CarShadow");
			} else {
				r.sharedMaterial.shader = Shader.Find(QUALITY_SPECS.GetShadowShader());
			}

			// Only the alpha depends on the track.
			r.sharedMaterial.color = new Color(1.0f, 1.0f, 1.0f, track.m_shadowAlpha);
		}
    }
	
	//*****************************************************
    //*****************************************************
    //*****************************************************	
    void Update ()
    {
        // Skips while time is paused.
        if(Time.deltaTime == 0){return;}
        // Sun direction relative to the shadow, flattened onto the XZ plane.
        Vector2 myPos 	 = new Vector2(m_sun.transform.position.x - transform.position.x, m_sun.transform.position.z - transform.position.z);
        Vector2 frontVec = new Vector2(transform.forward.x, transform.forward.z);
        Vector2 rightVec = new Vector2(transform.right.x, transform.right.z);
		
        // Vector2.Angle gives an unsigned 0 to 180 degrees.
        float frontAngle = Vector2.Angle(frontVec, myPos);
        float rightAngle = Vector2.Angle(rightVec, myPos);
		
        // 0 with the sun straight overhead, 1 at the horizon.
        float topAngle   = GetTopAngle(); 
		
        // Dividing by ±180 maps each angle to -1..1, signed by which side of the axis the sun is
        // on; Mathf.Abs below discards that sign.
        frontAngle 		/= Vector3.Cross(frontVec, myPos).z > 0 ? -180.0f : 180.0f; 
        rightAngle 		/= Vector3.Cross(rightVec, myPos).z > 0 ? -180.0f : 180.0f; 
		

        // absFrontAngle is 0 with the sun ahead and 1 behind; absRightAngle is 0 to the right and
        // 1 to the left.
        float absFrontAngle = Mathf.Abs(frontAngle);
        float absRightAngle = Mathf.Abs(rightAngle);
		
        // no tilt required
        m_shadowAnimation[arAnimations[(int)eShadowAnimation.anim_front]].normalizedTime = absFrontAngle * topAngle;
        // Example: sun behind (absFrontAngle 1) and topAngle 0.5 pose front at 0.5 and rear at 0.
        m_shadowAnimation[arAnimations[(int)eShadowAnimation.anim_rear]].normalizedTime  = (1.0f - absFrontAngle) * topAngle;

        m_shadowAnimation[arAnimations[(int)eShadowAnimation.anim_right]].normalizedTime  = absRightAngle * topAngle;
        m_shadowAnimation[arAnimations[(int)eShadowAnimation.anim_left]].normalizedTime   = (1.0f - absRightAngle) * topAngle;
		
        // Each opposite pair's weights sum to 1, so the pair blends into one full pose.
        m_shadowAnimation[arAnimations[(int)eShadowAnimation.anim_front]].weight = absFrontAngle;
        m_shadowAnimation[arAnimations[(int)eShadowAnimation.anim_rear]].weight  = 1.0f - absFrontAngle;
        m_shadowAnimation[arAnimations[(int)eShadowAnimation.anim_right]].weight = absRightAngle;
        m_shadowAnimation[arAnimations[(int)eShadowAnimation.anim_left]].weight  = 1.0f - absRightAngle;
    }

	//*****************************************************
    //*****************************************************
    //*****************************************************	
	void LateUpdate()
	{
		if(Time.deltaTime == 0 || !m_car){return;}
		// With a wheel down the shadow copies the car's position and rotation.
		if(m_car.HasWheelOnGround())
		{
			transform.position 	 = m_car.transform.position;
			transform.eulerAngles = m_car.transform.eulerAngles;
		}
		else
		{
			RaycastHit hit;
			// Casts up to 100 units straight down from one unit above the parent along its up
			// axis, against mask 1024, which is layer 10 alone.
			if(Physics.Raycast (transform.parent.position+transform.parent.up, -Vector3.up, out hit, 100, 1024))
			{
				// Sits 0.08 above the hit point, keeping the parent's X and Z.
				transform.position = new Vector3(
					transform.parent.position.x, 
					hit.point.y + 0.08f,
					transform.parent.position.z);
					
                // The normal is flipped when it faces away from the current up, so the shadow
                // never turns upside down.
                Vector3 newUp = Vector3.Dot(hit.normal, transform.up) > 0 ? hit.normal : -hit.normal;
                transform.up = newUp;
                // After tilting to the ground, yaw is reset to the parent's so the shadow keeps
                // the car's heading.
                transform.eulerAngles = new Vector3(transform.eulerAngles.x,
                                                    transform.parent.eulerAngles.y,
                                                    transform.eulerAngles.z);
			}
		}
	}
	
    //*****************************************************
    //*****************************************************
    //*****************************************************	
	float GetTopAngle()
	{
		// Vector3.Angle gives 0 to 180 degrees, so the result runs 0 to 2; 45 degrees gives 0.5.
		float Alpha = Vector3.Angle(transform.up,  m_sun.transform.position - transform.position);        
        return Alpha / 90.0f;
	}
}
