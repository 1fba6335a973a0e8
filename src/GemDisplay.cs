/*
 * Shows the player's gem count, counting the label toward each new value that DragonManager
 * reports through m_OnGemsChange, which Awake subscribes to and OnDestroy unsubscribes from.
 */
using UnityEngine;
using TMPro;

public class GemDisplay : MonoBehaviour
{
	[AnimatorParameter]
	public string m_Add;

	public TextMeshProUGUI	m_Label;

	int m_InitialAmount;
	int m_CurrentAmount;
	int m_TargetAmount;

	float m_Timer = 0.0f;
	float m_InitialTimer = 0.0f;
	
	Animator m_Animator;

	void Awake()
	{
		m_Animator = GetComponent<Animator>();
		SetInstant(Singleton<DragonManager>.Instance.Gems);
        Singleton<DragonManager>.Instance.m_OnGemsChange += UpdateGems;
    }

	void OnEnable()
	{
		SetInstant(Singleton<DragonManager>.Instance.Gems);
	}

    void OnDestroy()
	{
        if (Singleton<DragonManager>.Exists())
        {
            Singleton<DragonManager>.Instance.m_OnGemsChange -= UpdateGems;
        }
	}

	void Update()
	{
		if (m_Timer > 0.0f)
		{
			m_Timer = Mathf.Clamp(m_Timer - Time.deltaTime, 0.0f, 1.0f);
			// Linear step from the amount shown at the last change to the target; going from 100
			// to 200 over 0.25 s, after 0.1 s the timer is 0.15 and the label reads 140.
			m_CurrentAmount = (int)((m_TargetAmount - m_InitialAmount) * (1.0f - m_Timer / m_InitialTimer) + m_InitialAmount);
			m_Label.text = m_CurrentAmount.ToString();
		}
	}

	public void SetInstant(int i_Gems)
	{
		m_Label.text = i_Gems.ToString();
		m_CurrentAmount = i_Gems;
	}

	public void UpdateGems(int i_Gems)
	{
        m_Animator.SetTrigger(m_Add);
		// Each change adds 0.25 s, capped at 1 s, and restarts the count from the amount currently
		// shown.
		m_Timer = Mathf.Clamp(m_Timer + 0.25f, 0.0f, 1.0f);
		m_InitialTimer = m_Timer;
		m_InitialAmount = m_CurrentAmount;
		m_TargetAmount = i_Gems;
	}
}
