/*
 * Whenever StateStart runs, freezes the Animator for m_Delay seconds and then resumes it.
 */
using UnityEngine;
using System.Collections;

public class AnimatorDelay : MonoBehaviour 
{
	public float 	m_Delay = 0.5f;

	private Animator m_Animator = null;

	private void Awake()
	{
		m_Animator = GetComponent<Animator>();
	}

	private void StateStart()
	{
		StartCoroutine(Delay());
	}

	private IEnumerator Delay()
	{
		m_Animator.speed = 0.0f;
		yield return new WaitForSeconds(m_Delay);
		// Resumes at speed 1, whatever the speed was before the freeze.
		m_Animator.speed = 1.0f;
	}
}
