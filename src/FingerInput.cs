using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Touch events of this object's collider, handed to whoever fills the delegate fields.
/// Press_Evt fires every frame while the finger is down.
/// </summary>
public class FingerInput : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler, IBeginDragHandler, IDragHandler
{
	public delegate void CallbackEvent(PointerEventData i_Data);
	public delegate void Callback();

	public CallbackEvent Tap_Evt;
	public CallbackEvent Down_Evt;
	public CallbackEvent Up_Evt;
	public CallbackEvent Press_Evt;
	public CallbackEvent BeginDrag_Evt;
	public CallbackEvent Drag_Evt;
	public Callback Down;
	public Callback Up;

	// The current press, null when the finger is up or the press was cleared.
	private PointerEventData m_Press;
	private bool m_Dragging = false;

	void Update()
	{
		if(m_Press != null && Press_Evt != null)
		{
			Press_Evt(m_Press);
		}
	}

	/// <summary>
	/// Drops the current press and drag: no more Press_Evt or Drag_Evt until the next touch.
	/// </summary>
	public void Clear()
	{
		m_Press = null;
		m_Dragging = false;
	}

	public void OnPointerDown(PointerEventData i_Data)
	{
		m_Press = i_Data;
		if(Down_Evt != null) Down_Evt(i_Data);
		if(Down != null) Down();
	}

	public void OnPointerUp(PointerEventData i_Data)
	{
		Clear();
		if(Up_Evt != null) Up_Evt(i_Data);
		if(Up != null) Up();
	}

	public void OnPointerClick(PointerEventData i_Data)
	{
		if(Tap_Evt != null) Tap_Evt(i_Data);
	}

	public void OnBeginDrag(PointerEventData i_Data)
	{
		m_Dragging = true;
		KeepPress(i_Data);
		if(BeginDrag_Evt != null) BeginDrag_Evt(i_Data);
	}

	public void OnDrag(PointerEventData i_Data)
	{
		if(!m_Dragging)
		{
			return;
		}
		KeepPress(i_Data);
		if(Drag_Evt != null) Drag_Evt(i_Data);
	}

	// A moving finger updates the press, unless it was cleared.
	private void KeepPress(PointerEventData i_Data)
	{
		if(m_Press != null)
		{
			m_Press = i_Data;
		}
	}
}
