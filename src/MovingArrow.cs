/*
 * Fades the arrow image's alpha in or out along m_CurveAlpha, scaled by m_BaseAlpha. AnimIN runs
 * the timer forward toward m_TotalTime, and AnimOUT runs it back toward zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class MovingArrow : MonoBehaviour 
{
	public AnimationCurve m_CurveAlpha;

	public Image m_ImgArrow;
	
	public float m_TotalTime = 0.25f;
	public float m_BaseAlpha = 0.5f;
	
	private bool m_Animate;
	private float m_CurrentTime;
	private float m_Direction;
	
	private Color m_CurrentColor = Color.white;
	
	public void AnimIN()
	{
		m_Direction = 1;
		m_Animate = true;
	}
	
	public void AnimOUT()
	{
		m_Direction = -1;
		m_Animate = true;
	}
	
	void Update () 
	{
		if(m_Animate)
		{
			m_CurrentTime += Time.deltaTime* m_Direction; 
			
			m_CurrentColor.a = m_CurveAlpha.Evaluate(m_CurrentTime/m_TotalTime) * m_BaseAlpha;

			m_ImgArrow.color = m_CurrentColor;
			
			// The timer is not clamped, so it can pass slightly beyond either end before stopping.
			// Calling the other method mid-fade reverses from the current point.
			if (( m_Direction<0 && m_CurrentTime <= 0f) || ( m_Direction>0 && m_CurrentTime >= m_TotalTime))
			{
				m_Animate = false;
			}
		}
	}
}
