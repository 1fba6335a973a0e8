/*
 * Shows or hides a fashion aura as the game changes state. Awake subscribes ChangeScene to every
 * Gameflow state callback, and OnDestroy unsubscribes it so the callback does not reach a
 * destroyed object. When Main, Fashion or MainMenu starts, the children are switched on and the
 * nurture trigger fires. Every other callback switches the children off, if
 * m_DeactivateOutsideOfNurture is set.
 */
using UnityEngine;

public class FashionItemAura : GameItem
{
	public ItemBoneInfo m_BoneInfo = null;

	[AnimatorParameter]
	public string m_NurtureTrigger = string.Empty;
	[AnimatorParameter]
	public string m_FlightTrigger = string.Empty;
	[AnimatorParameter]
	public string m_BreathTrigger = string.Empty;

	public bool m_DeactivateOutsideOfNurture = true;

	Animator m_Animator = null;

	void Awake ()
	{
		if(Singleton<Gameflow>.Exists())
		{
			Singleton<Gameflow>.Instance.RegisterCallbackAnyState(ChangeScene);
		}
	
		MessageManager.AddListener("DragonDestroyed", OnDragonDestroyed);

		m_Animator = GetComponent<Animator>();
	}
	
	void OnDestroy ()
	{
		if(Singleton<Gameflow>.Exists())
		{
			Singleton<Gameflow>.Instance.UnregisterCallbackAnyState(ChangeScene);
		}

		MessageManager.RemoveListener("DragonDestroyed", OnDragonDestroyed);
	}

	public override void AddInBone (Transform i_Bone)
	{	
		AddInBone_Internal(i_Bone, m_BoneInfo);
	}

	void OnDragonDestroyed ()
	{
	}

	/// <summary>
	/// Only the children are toggled, so this object and its Animator stay active and can still
	/// take the trigger. A callback that is not Start lands in the else branch, even for Main.
	/// </summary>
	void ChangeScene (Gameflow.GameState i_State, Gameflow.CallbackType i_Type)
	{
		if(i_Type == Gameflow.CallbackType.Start && (i_State == Gameflow.GameState.Main || i_State == Gameflow.GameState.Fashion || i_State == Gameflow.GameState.MainMenu))
		{
			if(m_DeactivateOutsideOfNurture)
			{
				for(int l_A = 0; l_A < transform.childCount; ++l_A)
				{
					transform.GetChild(l_A).gameObject.SetActive(true);
				}
			}

			if(m_Animator != null && m_NurtureTrigger != string.Empty)
			{
				m_Animator.SetTrigger(m_NurtureTrigger);
			}
		}
		else
		{
			if(m_DeactivateOutsideOfNurture)
			{
				for(int l_A = 0; l_A < transform.childCount; ++l_A)
				{
					transform.GetChild(l_A).gameObject.SetActive(false);
				}
			}
		}
	}
}
