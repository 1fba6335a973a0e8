using UnityEngine;
using System.Collections;

/// <summary>
/// Freezes the whole Animator for a random time when the state is entered, then puts back the speed
/// it had before.
/// </summary>
public class AnimStateDelay : StateMachineBehaviour 
{
	public float		  m_MinDelay		 = 0.5f;
	public float		  m_MaxDelay		 = 1f;
	
	// OnStateEnter is called when a transition starts and the state machine starts to evaluate this state.
	public override void OnStateEnter(Animator i_Animator, AnimatorStateInfo i_StateInfo, int i_LayerIndex) 
	{
		// The coroutine runs on the first MonoBehaviour found on the Animator's object, so that
		// object needs one.
		MonoBehaviour mono = i_Animator.GetComponent<MonoBehaviour>();
		float delay = Random.Range(m_MinDelay, m_MaxDelay);
		mono.StartCoroutine(Delay(i_Animator, delay));
	}

	IEnumerator Delay(Animator i_Animator, float i_Delay)
	{
		// The speed is restored from this saved value, so if another script changes the speed
		// during the wait, that change is overwritten.
		float prevSpeed = i_Animator.speed;
		i_Animator.speed = 0f;

		yield return new WaitForSeconds(i_Delay);

		i_Animator.speed = prevSpeed;
	}
}
