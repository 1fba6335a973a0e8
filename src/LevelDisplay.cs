/*
 * Shows the current dragon's level number and XP ring. XP and level events from DragonManager
 * start a short fill animation; when the fill reaches full, Update fires the level-up trigger and
 * starts a coroutine that adds the LevelUpPopup. SetInstant, called from Awake and OnEnable, snaps
 * the display to the manager's values without animating.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DRAVATRO_LayerWindow;

public class LevelDisplay : MonoBehaviour
{
    [AnimatorParameter]
    public string m_Add;

    [AnimatorParameter]
    public string m_LevelUp;

    public TextMeshProUGUI m_Label;
    public Image m_Progress;
    public Transform m_Trail;

    float m_Timer = 0.0f;
    float m_InitialTimer = 0.0f;
    float m_InitialPerc = 0.0f;
    float m_CurrentPerc = 0.0f;
    float m_TargetPerc = 0.0f;

    Animator m_Animator;

    void Awake()
    {
        m_Animator = GetComponent<Animator>();

        m_Trail.gameObject.SetActive(false);

        SetInstant(Singleton<DragonManager>.Instance.CurrentDragon.CurrentLevel, Singleton<DragonManager>.Instance.CurrentPercXP);
        Singleton<DragonManager>.Instance.m_OnXPChange += UpdateXP;
        Singleton<DragonManager>.Instance.m_OnLevelChange += UpdateLevel;
    }

    void OnEnable()
    {
        SetInstant(Singleton<DragonManager>.Instance.CurrentDragon.CurrentLevel, Singleton<DragonManager>.Instance.CurrentPercXP);
    }

    void OnDestroy()
    {
        if (Singleton<DragonManager>.Exists())
        {
            Singleton<DragonManager>.Instance.m_OnXPChange -= UpdateXP;
            Singleton<DragonManager>.Instance.m_OnLevelChange -= UpdateLevel;
        }
    }

    void Update()
    {
        if (m_Timer > 0.0f)
        {
            // Stops at 0 so the last frame lands on the target instead of past it.
            m_Timer = Mathf.Max(m_Timer - Time.deltaTime, 0.0f);
            // Going from 0.2 to 0.6 over 0.5 s, after 0.25 s the fraction done is 0.5 and the fill
            // is 0.4.
            m_CurrentPerc = (m_TargetPerc - m_InitialPerc) * (1.0f - m_Timer / m_InitialTimer) + m_InitialPerc;

            m_Progress.fillAmount = m_CurrentPerc;
            // The trail turns one full circle against the fill: at a fill of 0.25 it sits at 270
            // degrees.
            m_Trail.localRotation = Quaternion.Euler(0.0f, 0.0f, 360.0f - 360.0f * m_CurrentPerc);

            if (m_Timer <= 0.0f)
            {
                m_Trail.gameObject.SetActive(false);
            }

            // The target is clamped to at most 1, so this holds once an animation toward a full
            // ring has finished.
            if (m_CurrentPerc >= 1.0f)
            {
                m_Animator.SetTrigger(m_LevelUp);

                StartCoroutine(SendToLevelUp());
            }
        }
    }

    IEnumerator SendToLevelUp()
    {
        // During a tutorial, waits in 0.2 s steps until the tutorial reaches its LevelUp state.
        if (Singleton<TutorialManager>.Exists() && Singleton<TutorialManager>.Instance.InTutorial())
        {
            bool levelUpState = false;
            while (!levelUpState)
            {
                yield return new WaitForSeconds(0.2f);
                levelUpState = (Singleton<TutorialManager>.Instance.m_CurrentState == TutorialState.LevelUp);
            }
        }

        // Both checks run after this one-second delay, so a popup opened in the meantime is not
        // added a second time.
        yield return new WaitForSeconds(1.0f);

        // If I'm in transition to another level do not showup the LevelUpPopup
        if (!Singleton<Dragon>.Instance.InTransition() &&
            Singleton<WindowManager>.Instance.GetWindow(WindowID.ID.LevelUpPopup) == null)
        {
            Singleton<WindowManager>.Instance.AddWindow(WindowID.ID.LevelUpPopup);
        }
    }

    public void SetInstant(int i_Level, float i_XP)
    {
        m_Label.text = (i_Level + 1).ToString();
        m_Progress.fillAmount = i_XP;
        m_CurrentPerc = i_XP;
    }

    public void UpdateXP(float i_PercXP)
    {
        this.UpdateXP(i_PercXP, true);
    }

    void UpdateXP(float i_PercXP, bool i_PlayFX)
    {
        if (i_PlayFX)
        {
            m_Animator.SetTrigger(m_Add);
        }
        
        m_Timer = Mathf.Clamp(m_Timer + 0.25f, 0.0f, 1.0f);
        m_InitialTimer = m_Timer;
        // After a full ring the next animation starts from empty, so a level-up refills the ring
        // from 0.
        m_InitialPerc = m_CurrentPerc >= 1.0f ? 0.0f : m_CurrentPerc;
        m_TargetPerc = Mathf.Clamp01(i_PercXP);
        m_Trail.gameObject.SetActive(true);
    }

    public void UpdateLevel(int i_Level)
    {
        // At level 10 the label is left as it is.
        if (i_Level != 10)
        {
            m_Label.text = (i_Level + 1).ToString();
        }
        
        // Re-animates toward the current XP without the add trigger.
        this.UpdateXP(Singleton<DragonManager>.Instance.CurrentDragon.CurrentPercXP, false);
    }

    public void UpdateLevelUp()
    {
        // Raises the shown number by one, read back from the label text itself, and stops when it
        // reads 10.
        if (int.Parse(m_Label.text) != 10)
        {
            m_Label.text = (int.Parse(m_Label.text) + 1).ToString();
        }
    }


}
