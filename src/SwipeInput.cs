/*
 * Turns a UI drag into a four-way swipe. Begin-drag records the start position and time, and
 * end-drag records the end. The drag is then classified, OnSwipe is raised for a nonzero
 * direction, and the fields are reset.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class SwipeInput : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
	public Swipe OnSwipe;

	private Vector3 m_StartPosition;
	private Vector3 m_EndPosition;
	private DateTime m_StartTime;
	private DateTime m_EndTime;

	public delegate void Swipe(Vector3 i_Direction);

	private void Start()
	{
		Reset();
	}

	private void Reset()
	{
		m_StartPosition = Vector3.zero;
		m_EndPosition = Vector3.zero;
		m_StartTime = DateTime.Now;
		m_EndTime = DateTime.Now;
	}

	/// <summary>
	/// Drags of one second or longer give zero. Otherwise the larger axis wins, so a delta of (30,
	/// -50) gives (0, -1). Ties go vertical, so a drag with no movement yields (0, -1).
	/// </summary>
	private Vector3 GetSwipeDirection()
	{
		Vector3 l_Direction = Vector3.zero;
		float l_DeltaTime = (float) (m_EndTime - m_StartTime).TotalSeconds;
		if (l_DeltaTime < 1f)
		{
			Vector3 l_DeltaPos = m_EndPosition - m_StartPosition;
			if (Mathf.Abs(l_DeltaPos.x) > Mathf.Abs(l_DeltaPos.y))
			{
				l_Direction = l_DeltaPos.x > 0f ? new Vector3(1f, 0f) : new Vector3(-1f, 0f);
			}
			else l_Direction = l_DeltaPos.y > 0f ? new Vector3(0f, 1f) : new Vector3(0f, -1f);
		}
		return l_Direction;
	}

	public void OnBeginDrag(PointerEventData eventData)
	{
		m_StartPosition = eventData.position;
		m_StartTime = DateTime.Now;
	}

	public void OnDrag(PointerEventData eventData)
	{
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		m_EndPosition = eventData.position;
		m_EndTime = DateTime.Now;

		Vector3 l_Direction = GetSwipeDirection();
		if (l_Direction != Vector3.zero && OnSwipe != null) OnSwipe(l_Direction);
		Reset();
	}
}
