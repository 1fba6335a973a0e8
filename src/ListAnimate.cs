/*
 * Slides a RectTransform along x between m_OutPos and m_InPos at m_Speed units per second, then
 * calls a one-shot callback. GoIn and GoOut set the direction; Update moves the panel, clamps it
 * at either end and stops.
 */
using UnityEngine;

public class ListAnimate : MonoBehaviour 
{
    public delegate void CallbackOut();

    public float m_OutPos = -300;
    public float m_InPos = -10;
    public float m_Speed = 5;

    float m_CurrentPos;
    Vector2 m_CurrentVector;

    float m_Direction;

	RectTransform m_Transform;

    public CallbackOut m_CallbackOut;
    public CallbackOut m_CallbackIn;


    void Awake () 
    {
		m_Transform = GetComponent<RectTransform>();

        m_CurrentVector = m_Transform.anchoredPosition;
        // Only x is animated; y stays as it was at Awake.
        m_CurrentPos = m_CurrentVector.x;

        m_Direction = 0.0f;
	}
	
	void Update () 
    {
        if (m_Direction != 0.0f)
        {
            // With the defaults, a full slide of 290 units at 5 per second takes 58 s.
            m_CurrentPos += Time.deltaTime * m_Speed * m_Direction;

            if (m_CurrentPos > m_InPos)
            {
                m_CurrentPos = m_InPos;
                m_Direction = 0.0f;

                if (m_CallbackIn != null) 
                {
                    m_CallbackIn();
                    // Cleared after the call, so each callback runs once.
                    m_CallbackIn = null;
                    
                }
            }

            if (m_CurrentPos < m_OutPos)
            {
                m_CurrentPos = m_OutPos;
                m_Direction = 0.0f;

                if (m_CallbackOut != null) 
                {
                    m_CallbackOut();
                    m_CallbackOut = null;
                }
            }

            m_CurrentVector.x = m_CurrentPos;
            m_Transform.anchoredPosition = m_CurrentVector;

            
        }
	}

    public void GoIn(CallbackOut i_Callback = null) 
    {
        m_Direction = 1.0f;

        // Replaces any pending in-callback; a pending out-callback stays stored if a slide is
        // reversed midway.
        m_CallbackIn = i_Callback;
    }

    public void GoOut(CallbackOut i_Callback) 
    {
        m_Direction = -1.0f; 

        m_CallbackOut = i_Callback;
    }
}
