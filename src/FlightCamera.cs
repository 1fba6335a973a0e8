/*
 * Turns touch input into a target height for the flight dragon and keeps the camera following it.
 * Awake hooks press, drag and release, and derives the starting spot from the offset.
 * RegisterDragon must supply the dragon before input or following has any effect. GameEnded
 * unhooks the input.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class FlightCamera : Singleton<FlightCamera>
{
	// Set in Editor
	public FingerInput m_Input = null;

	// Offset between the camera and the dragon
	public Vector3 m_DragonOffset = new Vector3(-5.0f, 0.0f, 15.0f);

	// Local cache and private
	Vector3 m_Target = Vector3.zero;
	Vector3 m_ForwardOffset = Vector3.zero;

	Vector3 m_StartingPos = Vector3.zero;

	FlightDragon m_Dragon = null;

	Transform m_Transform = null;
	Transform m_DragonTrans = null;

	bool m_FirstInput = true;

	public override void Awake ()
	{
		base.Awake ();
		m_Transform = transform;

		m_Input.Up += InputRelease;
		m_Input.Down_Evt += InputPress;
		m_Input.Drag_Evt += InputPress;

		m_ForwardOffset = Vector3.forward * m_DragonOffset.z;

		m_StartingPos = transform.position + m_DragonOffset;

		// BaseTraining broadcasts the end as "GameEnded".
		MessageManager.AddListener("GameEnded", FlightGameEnded);
	}

	public override void OnDestroy ()
	{
		base.OnDestroy ();
		MessageManager.RemoveListener("GameEnded", FlightGameEnded);
	}

	void LateUpdate ()
	{
		if(m_DragonTrans != null)
		{
			// With the default offset (-5, 0, 15), a dragon at (100, 3, 15) puts the camera at
			// (105, 0, 0). The camera's height stays at the offset's y and does not track the
			// dragon.
			Vector3 l_NewPos = m_DragonTrans.position - m_DragonOffset;
			l_NewPos.y = m_DragonOffset.y;
			m_Transform.position = l_NewPos;
		}
	}

	void InputPress (PointerEventData i_Data)
	{if(this == null || i_Data == null)
			return;

		if(m_Dragon != null)
		{
			if(m_FirstInput)
			{
				m_FirstInput = false;
				Singleton<TutorialManager>.Instance.ActionCompleted(TutorialAction.FlightSwiped);
			}

			// The screen point gets z = 15 from the forward offset. ScreenToWorldPoint reads that
			// as distance from the camera, so the target lies on the dragon's depth plane.
			m_Target = Camera.main.ScreenToWorldPoint(i_Data.pointerCurrentRaycast.screenPosition + m_ForwardOffset);

			m_Dragon.SetTarget(m_Target);
		}	
	}

	void InputRelease ()
	{
		if(this == null)
			return;

		if(m_Dragon != null)
		{
			m_Dragon.Release();
		}
	}

	public void RegisterDragon (FlightDragon i_Dragon)
	{
		m_Dragon = i_Dragon;
		m_DragonTrans = m_Dragon.transform;
	}

	// Getters
	public Vector3 GetStartingPos ()
	{
		return m_StartingPos;
	}

	void FlightGameEnded()
	{
		m_Input.Up -= InputRelease;
		m_Input.Down_Evt -= InputPress;
		m_Input.Drag_Evt -= InputPress;
	}
}
