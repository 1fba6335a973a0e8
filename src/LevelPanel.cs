/*
 * Switches a level entry between four looks: current (number, no stars), unlocked (number and
 * stars), locked (lock icon, no number, not clickable) and disabled (everything hidden). Each
 * method sets all five parts, so the last call alone decides the look.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelPanel : MonoBehaviour
{
    public Button m_Button;
    public Image m_BG;
    public Text m_Level;
    public Image[] m_Stars;
    public Image m_LockIco;

    public void SetCurrentLevel()
    {
        m_BG.enabled = true;
        m_Button.interactable = true;
        m_Level.enabled = true;
        foreach (Image _img in m_Stars)_img.enabled = false;
        m_LockIco.enabled = false;
    }

    public void SetLockLevel()
    {
        m_BG.enabled = true;
        m_Button.interactable = false;
        m_Level.enabled = false;
        foreach (Image _img in m_Stars) _img.enabled = false;
        m_LockIco.enabled = true;
    }

    public void SetUnlockedLevel()
    {
        m_BG.enabled = true;
        m_Button.interactable = true;
        m_Level.enabled = true;
        foreach (Image _img in m_Stars) _img.enabled = true;
        m_LockIco.enabled = false;
    }

    public void SetDisabledLevel()
    {
        m_BG.enabled = false;
        m_Button.interactable = false;
        m_Level.enabled = false;
        foreach (Image _img in m_Stars) _img.enabled = false;
        m_LockIco.enabled = false;
    }
}
