/*
 * Fires the inspector-named animator triggers on a fruit's effect when the fruit is grabbed or
 * returned to the tree.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class FruitFX : MonoBehaviour
{
	[AnimatorParameter]
	public string m_InTree;
	[AnimatorParameter]
	public string m_Grabbed;

	Animator m_Animator;

	void Awake()
	{
		m_Animator = GetComponent<Animator>();
	}

	public void SetInTree()
	{
		m_Animator.SetTrigger(m_InTree);
	}

	public void SetGrabbed()
	{
		m_Animator.SetTrigger(m_Grabbed);
	}
}
