/*
 * Keeps an EventButton disabled until the current dragon level reaches the number shown in
 * m_LevelText. It checks once in Start and again on each DragonManager level change, and Unlock
 * then hides the orb and enables the button.
 */
using UnityEngine;

public class LockableButton : MonoBehaviour
{
    public GameObject m_OrbLevel;
    public TMPro.TextMeshProUGUI m_LevelText;
    private EventButton m_Button;
    private bool m_IsUnlocked;

    public bool Unlocked
    {
        get
        {
            return m_IsUnlocked;
        }
    }

    public bool disabled{
        get{
            // Reads as disabled while locked, and the setter ignores writes until then.
            return !Unlocked || m_Button.disabled;
        }
        set{
            if(Unlocked)
                m_Button.disabled = value;
        }
    }

    void Start()
    {
        m_Button = GetComponent<EventButton>();
        m_Button.disabled = true;
        Singleton<DragonManager>.Instance.m_OnLevelChange += TryUnlock;
        TryUnlock(Singleton<DragonManager>.Instance.CurrentDragon.CurrentLevel);
    }

    void OnDestroy()
    {
        if (Singleton<DragonManager>.Exists())
            Singleton<DragonManager>.Instance.m_OnLevelChange -= TryUnlock;
    }

    public void TryUnlock(int i_Level)
    {
        if (m_Button != null)
            if (m_Button.disabled)
            {
                // The required level is parsed from the label, so the label must hold an integer
                // text.
                int requiredLevel = System.Convert.ToInt32(m_LevelText.text);
                // The level is offset by one, so an i_Level of 4 unlocks a button labelled 5.
                int playerLevel = i_Level + 1;

                if (playerLevel >= requiredLevel)
                {
                    Unlock();
                }
            }
    }

    public void Unlock()
    {
        if (m_OrbLevel != null)
        {
            m_OrbLevel.gameObject.SetActive(false);
        }
        m_Button.disabled = false;
        m_IsUnlocked = true;
    }
}
