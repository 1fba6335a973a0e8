/*
 * Options menu on the character-choice screen. OnClick_Menu flips the open flag and plays the
 * matching animation; the Credits, Help and EULA actions each call it again to close the menu, and
 * they lock the choice window's buttons for 1.5 s, while Video removes that window instead.
 * Credits and Video set LoadingWindow's static targets before adding the transition window.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DRAVATRO_Audio;
using DRAVATRO_LayerWindow;

public class MenuOption : MonoBehaviour 
{
    public Animator     m_Animator;
    public GameObject[] m_Buttons;

    [Header("Sounds")]
    public Image m_IconSound;
    public Sprite m_IconSound_ON, m_IconSound_OFF;


    ChooseCharacterWindow m_Window;
    bool                m_Open = false;


   
    void Start() 
    {
        SetBtnSound();
        // Looked up in Start; the button helpers check it for null.
        m_Window = (ChooseCharacterWindow)WindowManager.Instance.GetWindow(WindowID.ID.ChooseCharacterWindow);
    }


    public bool IsOpen() { return m_Open; }


    private void SetBtnSound()
    {
        // Equals(this, null) also catches a destroyed component.
        if (!Equals(this, null) && OptionsManager.Exists() && m_IconSound != null)
        {
            if (OptionsManager.Instance.SoundsActive) { m_IconSound.sprite = m_IconSound_ON; }
            else { m_IconSound.sprite = m_IconSound_OFF; }
        }
    }

    /******************************
   *      EVENTS 
   ******************************/

    // Action Menu Button
    public void OnClick_Menu()
    {
        // A plain toggle: the actions that call this at their end rely on the menu being open.
        m_Open = !m_Open;

        if (m_Open) this.m_Animator.SetTrigger("Open");
        else        this.m_Animator.SetTrigger("Close");
    }

	public void OnClloseAnimEnd()
	{
	}

    // Action: Sound Button
    public void OnClick_Sound()
    {
        // Sound and music are each flipped from their own current value; the icon shows only the
        // sound state.
        MessageManager.Broadcast<bool>("EnableSound", !OptionsManager.Instance.SoundsActive);
        MessageManager.Broadcast<bool>("EnableMusic", !OptionsManager.Instance.MusicActive);
        SetBtnSound();
    }

    // Action: Credis button
    public void OnClick_Credits()
    {
        // The gameflow will do the logic and lounchs this window
        LoadingWindow.m_NextScene = SceneID.ID.Navigation;
        LoadingWindow.m_NextWindow = WindowID.ID.CreditsWindow;
        LoadingWindow.m_NextState = Gameflow.GameState.Credits;
        LoadingWindow.m_AddWindowBefore = true;
        // The transition window is added only after the targets are assigned.
        WindowManager.Instance.AddWindow(WindowID.ID.TransitionWindow);

        // Disable ChooseCharacter  buttons
        DisableWindowButtons();

        OnClick_Menu();
    }

    // Action: Help Button
    public void OnClick_Help()
	{
        // Hide Character
        ChooseCharacterWindow.Instance.m_CharacterButton.gameObject.SetActive(false);

        // Show Popup
        WindowManager.Instance.AddWindow(WindowID.ID.HelpPopup);

        // Diable choose character buttons
        DisableWindowButtons();

        OnClick_Menu();
    }

    // Action: Video Button
    public void OnClick_Video()
    {
        // The gameflow will do the logic and lounchs this window
        LoadingWindow.m_NextScene = SceneID.ID.Navigation;
        LoadingWindow.m_NextWindow = WindowID.ID.VideoWindow;
        LoadingWindow.m_NextState = Gameflow.GameState.Video;
        LoadingWindow.m_AddWindowBefore = true;
        // Unlike the other actions, this one neither closes the menu nor disables buttons.
        WindowManager.Instance.AddWindow(WindowID.ID.TransitionWindow);

        // I need remove chooose character because it's in add-window 
        WindowManager.Instance.RemoveWindow(WindowID.ID.ChooseCharacterWindow);
    }

    // Action: EULA
    public void OnClick_EULA()
    {
        
        // Page Eula
        AudioManager.Instance.MuteAll(true);
        // All audio is muted before the EULA page opens.
        WindowManager.Instance.AddWindow(WindowID.ID.EULAWindow);

		// Diable choose character buttons
		DisableWindowButtons();

        OnClick_Menu();
    }

    /***********************************
     *      PRIVATE 
     ***********************************/
    void DisableWindowButtons()
    {
        if(m_Window != null)
        {
            m_Window.EnableButtons(false);
            // Invoke looks the method up by name, so renaming EnableWindowButtons silently stops
            // the re-enable.
            Invoke("EnableWindowButtons", 1.5f);
        }
    }
	void EnableWindowButtons() { if(m_Window != null) { m_Window.EnableButtons(true); } }

    void OnLoadNetworkDownMessage(MessagePopup popup)
    {
        // Shows an empty title with the localized not-connected message and clears the end
        // callback.
        popup.SetInfoPopup(string.Empty, Singleton<LocalizationManager>.Instance.GetString(LocID.id_Shop_NotConnected));
        popup.callbackEnd = null;
    }
}
