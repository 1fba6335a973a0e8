/*
 * On Awake, sets the default Animation clip's speed to a random value between m_MinSpeed and
 * m_MaxSpeed. It can also move playback to a random time within the clip.
 */
using UnityEngine;

//
//		ANIMATION RANDOM FRAME START & ANIMATION RANDOM SPEED
//

public class AnimationRandomStart : MonoBehaviour 
{
	public float m_MinSpeed = 1;
	public float m_MaxSpeed = 1;
	
	public bool m_RandomFrameStart = true;
	
	private void Awake () 
	{
		// The random start time is always drawn but is applied only when m_RandomFrameStart is
		// set.
		float l_FirstFrame = Random.Range(0,GetComponent<Animation>().clip.length);
		
		float l_RandomSpeed = Random.Range(m_MinSpeed,m_MaxSpeed);
		
		GetComponent<Animation>()[GetComponent<Animation>().clip.name].speed = l_RandomSpeed;
		
		if(m_RandomFrameStart)
		{
			GetComponent<Animation>()[GetComponent<Animation>().clip.name].time = l_FirstFrame;
		}
	}
}
