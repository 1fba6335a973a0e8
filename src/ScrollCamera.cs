using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Camera of the selector carousel. A drag on m_Input scrolls it along x between its start and
/// m_Limit; on release or Swipe it eases to a dragon's slot. The window reads the selection off
/// its x every frame.
/// </summary>
public class ScrollCamera : MonoBehaviour
{
	public float m_Limit;
	public Transform m_CharacterContainer;
	public FingerInput m_Input;
	public float m_DragSpeed = 0.01f;

	Vector3 m_InitialPosition;
	Vector3 m_Target;
	float m_Speed;
	bool m_Moving = false;

	public Vector3 InitialPosition
	{
		get { return m_InitialPosition; }
	}

	/// <summary>
	/// The window builds its slots from RegisterCam and needs them in its Start: register now if it
	/// already exists, else from its Start through m_OnInitialized.
	/// </summary>
	void Awake()
	{
		m_InitialPosition = transform.position;
		m_Input.Drag_Evt += OnDrag;
		m_Input.Up += OnRelease;

		if (ChooseCharacterWindow.Instance != null)
		{
			ChooseCharacterWindow.Instance.RegisterCam(this);
		}
		else
		{
			ChooseCharacterWindow.m_OnInitialized += Register;
		}
	}

	void Register()
	{
		ChooseCharacterWindow.m_OnInitialized -= Register;
		ChooseCharacterWindow.Instance.RegisterCam(this);
	}

	void OnDestroy()
	{
		ChooseCharacterWindow.m_OnInitialized -= Register;
	}

	void Update()
	{
		if (m_Moving)
		{
			transform.position = Vector3.Lerp(transform.position, m_Target, Mathf.Clamp01(Time.deltaTime * m_Speed));
			if ((transform.position - m_Target).sqrMagnitude < 0.0001f)
			{
				transform.position = m_Target;
				m_Moving = false;
			}
		}

		if (ChooseCharacterWindow.Instance != null)
		{
			ChooseCharacterWindow.Instance.UpdateSelection(transform.position.x);
		}
	}

	public void SetInitial(int i_Index)
	{
		m_Moving = false;
		transform.position = ChooseCharacterWindow.Instance.GetPosFromIndex(i_Index);
	}

	public void Swipe(Vector3 i_Target, float i_Speed)
	{
		m_Target = i_Target;
		m_Speed = i_Speed;
		m_Moving = true;
	}

	/// <summary>
	/// Dragging the finger left moves the camera right, toward the next dragon.
	/// </summary>
	void OnDrag(PointerEventData i_Data)
	{
		m_Moving = false;
		Vector3 l_Pos = transform.position;
		l_Pos.x = Mathf.Clamp(l_Pos.x - i_Data.delta.x * m_DragSpeed, m_InitialPosition.x, m_InitialPosition.x + m_Limit);
		transform.position = l_Pos;
	}

	void OnRelease()
	{
		if (ChooseCharacterWindow.Instance != null)
		{
			Swipe(ChooseCharacterWindow.Instance.GetClosest(), 5.0f);
		}
	}
}
