/*
 * Randomizes the Animator's playback speed while this state plays, then restores the speed it had
 * on entry once the state exits.
 */
using UnityEngine;

public class AnimStateSpeed : StateMachineBehaviour 
{
	private float m_PrevSpeed;

	public float m_MinSpeed = 0.95f;
	public float m_MaxSpeed = 1.05f;

	public override void OnStateEnter(Animator i_Animator, AnimatorStateInfo i_StateInfo, int i_LayerIndex) 
	{
		m_PrevSpeed = i_Animator.speed;
		
		// Float Random.Range includes both ends, so the default gives 0.95 to 1.05.
		i_Animator.speed = Random.Range(m_MinSpeed, m_MaxSpeed);
	}

	public override void OnStateExit(Animator i_Animator, AnimatorStateInfo i_StateInfo, int i_LayerIndex) 
	{
		i_Animator.speed = m_PrevSpeed;
	}
}
