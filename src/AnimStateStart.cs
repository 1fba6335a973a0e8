using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Starts the state at a random normalized time, but only the first time each Animator name enters
/// it.
/// </summary>
public class AnimStateStart : StateMachineBehaviour 
{
	public float		  m_MinStart		 = 0f;
	public float		  m_MaxStart		 = 1f;

	/// <summary>
	/// Entries are keyed on the GameObject name. Animators that share a name share one entry, and
	/// the list never shrinks.
	/// </summary>
	private List<string>  m_Animators		 = new List<string>(); 
	
	// OnStateEnter is called when a transition starts and the state machine starts to evaluate this state.
	public override void OnStateEnter(Animator i_Animator, AnimatorStateInfo i_StateInfo, int i_LayerIndex) 
	{
		if(!m_Animators.Contains(i_Animator.name))
		{
			m_Animators.Add(i_Animator.name);
			
			float start = Random.Range(m_MinStart, m_MaxStart);
			// Replays the same state from a normalized time between m_MinStart and m_MaxStart. A
			// value of 0.5 starts it halfway through.
			i_Animator.Play(i_StateInfo.fullPathHash, i_LayerIndex, start);
		}
	}
}
