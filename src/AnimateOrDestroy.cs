/*
 * On start, destroys its game object when the quality settings disable animated objects; otherwise
 * sets every animation state's speed to m_animationSpeed plus a random offset within
 * ±m_randomDelta.
 */
using UnityEngine;
 
public class AnimateOrDestroy : MonoBehaviour {
	
	public float m_randomDelta;
	public float m_animationSpeed = 0.0005f;

	private void Start () {		
		if(!QUALITY_SPECS.HasAnimatedObjects())
			Object.Destroy(((Component)this).gameObject);
		else
		{	
			Animation anim = ((Component)this).GetComponent<Animation>();
			if(anim != null)
			{
				foreach(AnimationState state in anim)
					state.speed = m_animationSpeed + Random.Range(-m_randomDelta, m_randomDelta);
			}
			else
				Debug.LogWarning("AnimateOrDestroy : Object has no animation!", ((Component)this).gameObject);
		}
	}
}
