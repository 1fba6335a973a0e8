/*
 * Moves this object's local position back and forth between two points, easing along an animation
 * curve, in an endless ping-pong loop. When m_CanBeVertical is false, Awake sets up the first
 * path. When it is true, SetHorizontal or SetVertical must run before the first Update, because
 * they assign the transform and curve that Update reads. Each of these setups resets the timer and
 * snaps the object to that path's start.
 */
using UnityEngine;

public class AdventureItems : MonoBehaviour 
{
	public Vector3 m_StartPos;
	public Vector3 m_EndPos;

    public float m_TotalTime = 2.0f;
	public AnimationCurve m_Curve;

	[Header("Princess Only - Up Down Anim")]
	public bool m_CanBeVertical = false;

	public Vector3 m_StartPos2;
	public Vector3 m_EndPos2;

	public float m_TotalTime2 = 2.0f;
	public AnimationCurve m_Curve2;

	private float m_CurrentTime = 0;
	private float m_Direction = 1;
	private float m_CurrentTotalTime = 2;

	private Transform m_Transform;

	private Vector3 m_CurrentPos;

	private Vector3 m_CurrentStartPos = Vector3.zero;
	private Vector3 m_CurrentEndPos = Vector3.zero;
	private AnimationCurve m_CurrentCurve = null;
	
	/// <summary>
	/// Each of these four methods copies the object's current local position into one path
	/// endpoint.
	/// </summary>
	[InspectorMethod]
	void SetPosStart()
	{
		m_StartPos = transform.localPosition;
	}

	[InspectorMethod]
	void SetPosEnd()
	{
		m_EndPos = transform.localPosition;
	}

	[InspectorMethod]
	void SetPosStart2()
	{
		m_StartPos2 = transform.localPosition;
	}
	
	[InspectorMethod]
	void SetPosEnd2()
	{
		m_EndPos2 = transform.localPosition;
	}
	
	void Awake () 
	{
		if(!m_CanBeVertical)
		{
			m_CurrentStartPos = m_StartPos;
			m_CurrentEndPos = m_EndPos;
			m_CurrentTotalTime = m_TotalTime;
			m_CurrentCurve = m_Curve;
			
			m_CurrentTime =0;

			m_Transform = transform;
			m_Transform.localPosition = m_CurrentStartPos;
		}
	}

	public void SetHorizontal()
	{
		m_CurrentStartPos = m_StartPos;
		m_CurrentEndPos = m_EndPos;
		m_CurrentTotalTime = m_TotalTime;
		m_CurrentCurve = m_Curve;
		
		m_CurrentTime =0;
		
		m_Transform = transform;
		m_Transform.localPosition = m_CurrentStartPos;
	}

	public void SetVertical()
	{
		m_CurrentStartPos = m_StartPos2;
		m_CurrentEndPos = m_EndPos2;
		m_CurrentTotalTime = m_TotalTime2;
		m_CurrentCurve = m_Curve2;
		
		m_CurrentTime =0;
		
		m_Transform = transform;
		m_Transform.localPosition = m_CurrentStartPos;
	}
	
	void Update () 
	{
		// m_Direction is 1 or -1, so the timer counts up toward m_CurrentTotalTime and then back
		// down to zero. Clamp01 keeps the curve input within 0..1 even when the timer overshoots.
		m_CurrentTime += Time.deltaTime * m_Direction;
		m_CurrentPos = Vector3.Lerp(m_CurrentStartPos,m_CurrentEndPos,m_CurrentCurve.Evaluate(Mathf.Clamp01(m_CurrentTime/m_CurrentTotalTime)));
		m_Transform.localPosition = m_CurrentPos;
		
		if(m_CurrentTime >= m_CurrentTotalTime || m_CurrentTime < 0)
		{
			// The clamp puts an overshooting timer back on the endpoint, so the next leg starts
			// there. For example, with a total of 2, a time of 2.03 becomes 2 and then decreases.
			m_CurrentTime = Mathf.Clamp(m_CurrentTime, 0, m_CurrentTotalTime);
			m_Direction *= -1;
		}
	}
}
