/*
 * Lets the player drag a fruit from its tree and drop it on the dragon. The static m_CurrentFruit
 * allows only one fruit to be held at a time, and every handler acts only in the Nurture state. On
 * release, a ray from the fruit's position along the pointer direction, tested against
 * m_PlayerLayer, decides whether the Dragon is asked to eat it; otherwise the fruit snaps back to
 * its start. An eaten fruit is parked far away and comes back after the tree's respawn time.
 */
using DRAVATRO_Audio;
using UnityEngine;
using UnityEngine.EventSystems;

public class Fruit : MonoBehaviour
{
	public FingerInput m_Input;
	public LayerMask m_PlayerLayer;
	public bool m_UseForTuto = false;

	/// <summary>
	/// Shared by all fruits; set in BeginDrag, cleared in Drop.
	/// </summary>
	public static Fruit m_CurrentFruit = null;

	/// <summary>
	/// Set when the drop ray hits the player; blocks further drags until ReturnFruit clears it.
	/// </summary>
	bool m_Dropped = false;
	Vector3 m_InitialPos;

	Transform m_Transform;
	Transform m_Parent;
	FruitTree m_Tree;
	FruitFX m_FX;

	Animator m_Anim;

	// Use this for initialization
	void Start()
	{
		m_Transform = transform;
		m_Parent = m_Transform.parent;
		m_InitialPos = m_Transform.position;
		m_Anim = GetComponent<Animator>();
		m_Tree = GetComponentInParent<FruitTree>();
		m_Input.BeginDrag_Evt = BeginDrag;
		m_Input.Drag_Evt = Drag;
		m_Input.Up_Evt = Drop;
	}

	public void SetFX(FruitFX i_FX)
	{
		m_FX = i_FX;
		m_FX.transform.SetParent(transform);
		m_FX.transform.localPosition = Vector3.zero;
		m_FX.transform.localScale = Vector3.one;
	}

	void BeginDrag(PointerEventData i_Data)
	{
		if (m_CurrentFruit == null && m_Dropped == false && Singleton<Gameflow>.Instance.CurrentState == Gameflow.GameState.Nurture)
		{
			m_CurrentFruit = this;
			Singleton<Dragon>.Instance.FruitTaken();

			Singleton<AudioManager>.Instance.Play(AudioID_Global.ui_fruit_in);


			if (m_FX != null)
			{
				m_FX.SetGrabbed();
			}

			gameObject.layer = LayerMask.NameToLayer("FX");
		}
	}

	void Drag(PointerEventData i_Data)
	{
		if (m_CurrentFruit == this && m_Dropped == false && Singleton<Gameflow>.Instance.CurrentState == Gameflow.GameState.Nurture)
		{
			// A screen z of 2.5 places the fruit 2.5 units in front of the main camera, under the
			// finger.
			Vector3 l_posToDest = Camera.main.ScreenToWorldPoint((Vector3)i_Data.position + Vector3.forward * 2.5f);

			m_Transform.position = l_posToDest;

			m_Anim.SetTrigger("SELECT");
		}
	}

	void Drop(PointerEventData i_Data) 
	{
		if (m_CurrentFruit == this && m_Dropped == false && Singleton<Gameflow>.Instance.CurrentState == Gameflow.GameState.Nurture)
		{
			bool l_feed = false;

			Singleton<AudioManager>.Instance.Play(AudioID_Global.ui_fruit_out);

			Ray l_ray = Camera.main.ScreenPointToRay(i_Data.position);
			// Takes the direction from the pointer and the origin from the fruit.
			l_ray.origin = m_Transform.position;
			RaycastHit l_hit;
			if (Physics.Raycast(l_ray, out l_hit, 50.0f, m_PlayerLayer))
			{
				m_Dropped = true;
				// If FeedDragon returns false, the fruit goes back and ReturnFruit clears
				// m_Dropped.
				l_feed = Singleton<Dragon>.Instance.FeedDragon(this);
			}

			if (!l_feed)
			{
				Singleton<Dragon>.Instance.FruitRelease();
				ReturnFruit(true);
			}
			
			m_CurrentFruit = null;
			// Undoes the FX layer set in BeginDrag.
			gameObject.layer = LayerMask.NameToLayer("Default");
		}
	}

	public void SetPosition(Vector3 i_DragonPos)
	{
		m_Transform.position = i_DragonPos + m_Tree.m_EatOffset; 
		m_Anim.SetTrigger("DRAGON");
	}

	public void EatFruit()
	{
		m_Tree.m_EatFX.transform.position = m_Transform.position;
		m_Tree.m_EatFX.SetActive(false);
		// Turning the object off and on restarts the effect.
		m_Tree.m_EatFX.SetActive(true);

		RemoveFruit();
		// Runs the parameterless ReturnFruit after the delay, which gives the slower return with
		// the appear effect.
		Invoke("ReturnFruit", m_Tree.m_FruitRespawnTime);
	}

	void ReturnFruit()
	{
		ReturnFruit(false);
	}

	public void ReturnFruit(bool i_Immediate)
	{
		m_Dropped = false;

		// Restores the parent and the world position captured in Start.
		m_Transform.SetParent(m_Parent);
		m_Transform.position = m_InitialPos;

		if (i_Immediate)
		{
			m_Anim.SetTrigger("IN");
		}
		else
		{
			m_Anim.SetTrigger("IDLE");
			Vector3 l_dir = (Camera.main.transform.position - m_Transform.position).normalized;
			m_Tree.m_AppearFX.transform.position = m_Transform.position + l_dir * 0.5f;
			m_Tree.m_AppearFX.SetActive(false);
			m_Tree.m_AppearFX.SetActive(true);
		}

		if (m_FX != null)
		{
			m_FX.SetInTree();
		}
	}

	void RemoveFruit()
	{
		// Moves the fruit to (-1000, -1000, -1000) until ReturnFruit puts it back.
		m_Transform.position = Vector3.one * -1000.0f; 
	}
}
