/*
 * Fires the In or Out trigger, by name, on every animator of one inspector-set group or of all
 * groups in order, so parts of an effect can start and stop apart.
 */
using System;
using UnityEngine;

/// <summary>
/// An effect started and stopped through its animators: PlayIn/PlayOut trigger every group,
/// the _Group forms one group.
/// </summary>
public class PlayAnimator : MonoBehaviour
{
	[Serializable]
	public class Group
	{
		public Animator[] m_Animators = new Animator[0];
	}

	[AnimatorParameter]
	public string m_In = "In";
	[AnimatorParameter]
	public string m_Out = "Out";
	public Group[] m_Groups = new Group[0];

	public Vector3 position
	{
		get { return transform.position; }
		set { transform.position = value; }
	}

	public void PlayIn()
	{
		for(int l_I = 0; l_I < m_Groups.Length; ++l_I)
		{
			PlayIn_Group(l_I);
		}
	}

	public void PlayOut()
	{
		for(int l_I = 0; l_I < m_Groups.Length; ++l_I)
		{
			PlayOut_Group(l_I);
		}
	}

	public void PlayIn_Group(int i_Group)
	{
		Trigger(i_Group, m_In);
	}

	public void PlayOut_Group(int i_Group)
	{
		Trigger(i_Group, m_Out);
	}

	private void Trigger(int i_Group, string i_Trigger)
	{
		// An index at or past the group count does nothing, so callers may name groups this effect
		// lacks.
		if(i_Group >= m_Groups.Length)
		{
			return;
		}
		foreach(Animator l_Animator in m_Groups[i_Group].m_Animators)
		{
			// Empty array slots are skipped.
			if(l_Animator != null)
			{
				l_Animator.SetTrigger(i_Trigger);
			}
		}
	}
}
