/*
 * Blinks a material's _MainColor alpha between its starting value and zero. Each on and off spell
 * lasts a random time within its own range.
 */
using UnityEngine;

public class FlashAlpha : MonoBehaviour
{
	public Material m_Material;

	public float m_TimeOnMin;
	public float m_TimeOnMax;

	public float m_TimeOffMin;
	public float m_TimeOffMax;

	bool m_On;
	float m_Timer;

	float m_OnAlpha;
	float m_OffAlpha;

	Color m_Color;

	void Awake()
	{
		m_On = true;
		m_Timer = Random.Range( m_TimeOnMin, m_TimeOnMax );

		m_Color = m_Material.GetColor( "_MainColor" );
		m_OnAlpha = m_Color.a;
		m_OffAlpha = 0f;
	}

	void OnDestroy()
	{
		// Restores the starting alpha on destroy, because the change is made on the assigned
		// material itself.
		m_Color.a = m_OnAlpha;
		m_Material.SetColor( "_MainColor", m_Color );
	}

	void Update( )
	{
		m_Timer -= Time.deltaTime;

		if( m_Timer <= 0 )
		{
			if( m_On )
			{
				m_Color.a = m_OffAlpha;
				m_Timer = Random.Range( m_TimeOffMin, m_TimeOffMax );
			}
			else
			{
				m_Color.a = m_OnAlpha;
				m_Timer = Random.Range( m_TimeOnMin, m_TimeOnMax );
			}

			m_On = !m_On;
			m_Material.SetColor( "_MainColor", m_Color );
		}
	}

}
