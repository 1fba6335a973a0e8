/*
 * When a drag barely moves, it is turned into a release of the current EventButton, so the button
 * still gets its pointer-up.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ButtonScrollHelper : MonoBehaviour, IBeginDragHandler, IEndDragHandler {

	Vector2 m_StartPos;
	public float m_MaxDistance = 150;

	#region implemented interfaces

	public void OnBeginDrag (PointerEventData eventData)
	{
		m_StartPos = eventData.position;
	}

	public void OnEndDrag (PointerEventData eventData)
	{
		// The squared length is compared with m_MaxDistance directly, so a value of 150 accepts
		// drags shorter than about 12.2 pixels.
		if(Vector2.SqrMagnitude(m_StartPos-eventData.position) <m_MaxDistance)
		{
			eventData.dragging = false;

			if(EventButton.m_CurrentButton != null)
			{
				EventButton.m_CurrentButton.OnPointerUp(eventData);
			}

		}
	}

	#endregion
}
