/*
 * Dragon behaviour for the fashion activity. It forwards equip and unequip calls to
 * FashionControl, places a pooled equip effect at the bone that suits the item type, fires an
 * animator trigger and plays a voice line. Dragging on the collider spins the dragon about its up
 * axis while this component is enabled. m_FashionAnimPlaying blocks new triggers until
 * FashionAnimCallback clears it.
 */
using UnityEngine;

public class FashionDragon : BaseDragon
{
	[HeaderAttribute("FX")]
	public Transform m_BoneTail ;
	public Transform m_BoneCenter ;
	public Transform[] m_BoneFeets ;

	[HeaderAttribute("Animator")]
	[AnimatorParameter]
	public string m_Head;
	[AnimatorParameter]
	public string m_Neck;
	[AnimatorParameter]
	public string m_Tail;
	[AnimatorParameter]
	public string m_Feet;
	[AnimatorParameter]
	public string m_Generic;

	private bool m_FashionAnimPlaying = false;
	private GameObject m_Items ;

	private Transform m_Transform;
	private FashionControl m_FashionControl;

	public float m_RotationSpeed = 5.0f;


	// Use this for initialization
	void Awake ()
	{
		m_Transform = transform;

		m_FashionControl = GetComponent<FashionControl>();

		if (m_Collider != null)
		{
			// Subscribes to the collider's drag event here and unsubscribes in OnDestroy, both
			// only when a collider is set.
			m_Collider.GetComponent<FingerInput>().Drag_Evt += OnSwipe;
		}
	}

	void OnDestroy()
	{
		if (m_Collider != null)
		{
			m_Collider.GetComponent<FingerInput>().Drag_Evt -= OnSwipe;
		}

		MessageManager.Broadcast("DragonDestroyed") ;
	}

	public void EquipItem(FashionDatas.Data i_Data)
	{
		FashionControl.Fashion l_Slot = m_FashionControl.EquipItem(i_Data);

		switch(i_Data.m_Type)
		{
		case FashionID.Tattoos:
		case FashionID.Auras:
		case FashionID.Wings:
			PlayFxEquip(true, m_BoneCenter);
			break;
		case FashionID.Feet:
			foreach(Transform l_Bone in m_BoneFeets)
			{
				PlayFxEquip(false, l_Bone);
			}
			break;
		case FashionID.Tail:
			PlayFxEquip(false, m_BoneTail);
			break;
		// Uses the spawned item's transform. A null slot, returned when a prefab fails to load,
		// skips the effect.
		default:
			if(l_Slot != null)
			{
				PlayFxEquip(false, l_Slot.m_CurrentItem.transform);
			}
			break;
		}

		PlayAnim(i_Data.m_Type);

		VOManager.Instance.Play(DRAVATRO_Audio.AudioID_Global.id_Customization);
	}

	private void PlayFxEquip(bool i_Big, Transform i_Parent)
	{
		string l_Effect = i_Big ? "fxEquipItemBig" : "fxEquipItem" ;
		// The effect is only moved to the bone's position, not parented to it; nothing happens if
		// the pool returns null.
		GameObject l_Fx = PoolManager.Instance.GetObjectForType(l_Effect, false);
		if(l_Fx != null)
		{
			l_Fx.transform.position = i_Parent.position;
		}
	}

	public void UnequipItem(FashionDatas.Data i_Data)
	{
		m_FashionControl.UnequipItem(i_Data);
	}

	private void PlayAnim(FashionID i_ID)
	{
		switch(i_ID)
		{
		case FashionID.Head:
			if(!m_FashionAnimPlaying)
			{
				m_Animator.SetTrigger(m_Head);
			}
			break;
		case FashionID.Neck:
			if(!m_FashionAnimPlaying)
			{
				m_Animator.SetTrigger(m_Neck);
			}
			break;
		case FashionID.Tail:
			if(!m_FashionAnimPlaying)
			{
				m_Animator.SetTrigger(m_Tail);
			}
			break;
		case FashionID.Feet:
			if(!m_FashionAnimPlaying)
			{
				m_Animator.SetTrigger(m_Feet);
			}
			break;
		default:
			if(!m_FashionAnimPlaying)
			{
				m_Animator.SetTrigger(m_Generic);
			}
			break;
		}

		// Set even when the trigger was skipped; only FashionAnimCallback clears it again.
		m_FashionAnimPlaying = true;
	}

	private void OnSwipe(UnityEngine.EventSystems.PointerEventData i_Data)
	{
		if( enabled )
		{
			// The angle is in degrees: for example, a drag of 20 px at 0.02 s per frame with speed
			// 5 turns the dragon 2 degrees.
			m_Transform.Rotate(Vector3.up, i_Data.delta.x * Time.deltaTime * m_RotationSpeed);
		}
	}

	private void FashionAnimCallback()
	{
		m_FashionAnimPlaying = false;
	}
}
