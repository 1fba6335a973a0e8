/*
 * Drives one entry of the character-choice list. Setup sets the entry's look from the dragon data
 * and live manager state: an empty prefab path marks it not implemented, then unlock status
 * decides, then adventure status (ongoing, complete or none). A locked Brushfire gets a board icon
 * instead of a lock. Setup must run before Update or OnClick, which both read m_Data. Update polls
 * the adventure only while Setup found one ongoing; OnClick sends an unlocked dragon to Adventure
 * or Nurture through LoadingWindow's static targets, a locked Brushfire to a popup, and other
 * locked dragons to the shop.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DRAVATRO_Audio;
using DRAVATRO_LayerWindow;

public class CharacterButton : MonoBehaviour
{
	// EVENTS
	public EventButton m_ButtonPlay;

    public TextMeshProUGUI m_NameLabel, m_LevelDragon;
    public Image m_LevelFill;
    public GameObject m_IconLock, m_IconBoard;
    public GameObject m_NotImplemented;
    public Image m_ImgPrincess;

    [Header("Adventure")]
    public GameObject m_AdvComplete;
    public TextMeshProUGUI m_AdvCompleteLabel;
    public GameObject m_AdvOngoing;
    public TextMeshProUGUI m_AdvOngoigLabel;

    // Privates
    public DragonDatas.Data m_Data;
    /// <summary>
    /// Stored by Setup; OnClick closes this window once the loading targets are set.
    /// </summary>
    ChooseCharacterWindow m_Window;
    /// <summary>
    /// True for both an ongoing and a completed adventure, so OnClick also checks the live
    /// adventure state before choosing the Adventure scene.
    /// </summary>
    bool m_InAdventure = false;
    /// <summary>
    /// Set only for an ongoing adventure; while true, Update refreshes the time label each frame,
    /// and it is cleared once the adventure completes.
    /// </summary>
    bool m_UpdateAdventure = false;

    public void Setup(DragonDatas.Data i_Data, ChooseCharacterWindow i_Window)
    {
		m_Window = i_Window;
		m_Data = i_Data;
        // Both flags are reset so a reused button does not keep the adventure state of the dragon
        // it showed before.
        m_InAdventure = false;
        m_UpdateAdventure = false;

        m_NameLabel.text = i_Data.NameText;

        // Load Avatar
        m_ImgPrincess.sprite = i_Data.m_IconPrincessSmall.Load<Sprite>();

        // Check if dragon is implemented or not
        if (i_Data.m_Prefab.GetPath() != string.Empty)
        {
            // Enable Button
            m_ButtonPlay.disabled = false;

            // Hide not implemented
            m_NotImplemented.SetActive(false);

            // Dragon is unlocked
            if (Singleton<DragonManager>.Instance.IsDragonUnlocked(i_Data.m_ID))
            {
                // Disable lock icon
                m_IconLock.SetActive(false);

                // Set Level and PercXP
                m_LevelDragon.text = (Singleton<DragonManager>.Instance.GetDragonInfo(i_Data.m_ID).CurrentLevel + 1).ToString();
                // The label above shows CurrentLevel + 1, so a stored level of 0 reads "1"; the
                // ring fill takes CurrentPercXP directly as its fill amount.
                m_LevelFill.fillAmount = Singleton<DragonManager>.Instance.GetDragonInfo(i_Data.m_ID).CurrentPercXP;

                // Disable board icon
                m_IconBoard.SetActive(false);

                // Dragon is in Adventure
                if (Singleton<AdventureManager>.Instance.DragonInAdventure(i_Data.m_ID))
                {
                    m_AdvOngoing.SetActive(true);
                    m_AdvComplete.SetActive(false);

                    // This is only the first text; Update rewrites it every frame while
                    // m_UpdateAdventure stays true.
                    m_AdvOngoigLabel.text = Singleton<AdventureManager>.Instance.DragonTimeInAdventure(i_Data.m_ID);

                    m_InAdventure = true;
                    m_UpdateAdventure = true;
                }
                else if (Singleton<AdventureManager>.Instance.DragonCompleteAdventure(i_Data.m_ID))	// The adventure is complete
                {
                    m_AdvComplete.SetActive(true);
                    m_AdvOngoing.SetActive(false);

                    m_AdvCompleteLabel.text = Singleton<LocalizationManager>.Instance.GetString(LocID.id_Adv_Congrats);

                    // Polling stays off here because the congratulation text does not change.
                    m_InAdventure = true;
                }
                else
                {
                    // Not in Adventure
                    m_AdvComplete.SetActive(false);
                    m_AdvOngoing.SetActive(false);
                }
            }
            else
            {
                // A locked dragon other than Brushfire shows the lock; Brushfire shows the board
                // icon instead, and OnClick gives it a popup rather than the shop.
                if (i_Data.m_ID != DragonID.Brushfire)
                {
                    // Dragon is not unlocked
                    m_AdvComplete.SetActive(false);
                    m_AdvOngoing.SetActive(false);

                    // Enable lock icon
                    m_IconLock.SetActive(true);

                    // Disable board icon
                    m_IconBoard.SetActive(false);

                    // Remove shop label
                    m_LevelDragon.text = string.Empty;
                    // Locked entries show an empty label over a full ring.
                    m_LevelFill.fillAmount = 1.0f;
                }
                else
                {
                    // Dragon is not unlocked
                    // Special case for Brushfire - With Board icon
                    m_AdvComplete.SetActive(false);
                    m_AdvOngoing.SetActive(false);

                    // Disable lock icon
                    m_IconLock.SetActive(false);

                    // Enable board icon
                    m_IconBoard.SetActive(true);

                    // Remove shop label
                    m_LevelDragon.text = string.Empty;
                    m_LevelFill.fillAmount = 1.0f;
                }
            }
        }
        else
        {
            // With an empty prefab path the entry shows as not implemented: play button disabled,
            // lock visible, full ring, empty label.
            m_AdvOngoing.SetActive(false);
            m_AdvComplete.SetActive(false);

            // Disable Button
            m_ButtonPlay.disabled = true;

            // Active not implementer DW
            m_NotImplemented.SetActive(true);

            // Enable lock icon
            m_IconLock.SetActive(true);

            // Disable board icon
            m_IconBoard.SetActive(false);

            // Progress FULL
            m_LevelFill.fillAmount = 1.0f;

            // Remove shop label
            m_LevelDragon.text = string.Empty;
        }
    }

    void Update()
	{
        // AdventureManager is asked again each frame rather than trusting Setup's snapshot; if the
        // dragon is neither in an adventure nor complete, nothing changes and polling goes on.
        if (m_UpdateAdventure)
        {
            // In Adventure
            if (Singleton<AdventureManager>.Instance.DragonInAdventure(m_Data.m_ID))
            {
                m_AdvOngoigLabel.text = Singleton<AdventureManager>.Instance.DragonTimeInAdventure(m_Data.m_ID);
            }
            // Adventure is complete
            else if (Singleton<AdventureManager>.Instance.DragonCompleteAdventure(m_Data.m_ID))
            {
                m_AdvOngoing.SetActive(false);
                m_AdvComplete.SetActive(true);

                m_AdvCompleteLabel.text = Singleton<LocalizationManager>.Instance.GetString(LocID.id_Adv_Congrats);
                // Polling stops once the completed panel is shown, so the congratulation text is
                // set a single time.
                m_UpdateAdventure = false;
            }
        }
	}

	public void OnClick()
	{
		// Unlock status is read live here, not taken from what Setup saw.
		if (Singleton<DragonManager>.Instance.IsDragonUnlocked(m_Data.m_ID))
		{
            // A completed adventure fails the Ongoing check and falls through to the Nurture
            // branch.
            if (m_InAdventure && Singleton<AdventureManager>.Instance.AdventureWithDragon(m_Data.m_ID).m_State == Adventure.State.Ongoing)
            {
                LoadingWindow.m_NextState = Gameflow.GameState.Adventure;
                LoadingWindow.m_NextScene = SceneID.ID.Adventure;
                LoadingWindow.m_NextWindow = WindowID.ID.AdventureWindow;
                // The Nurture branch below does not set this flag, so there it keeps whatever
                // value it already has.
                LoadingWindow.m_AddWindowBefore = true;

                // The next state, scene and window must be assigned before this call, because they
                // are passed only through LoadingWindow's static fields.
                m_Window.CloseWindow(WindowID.ID.TransitionWindow);
            }
            else
            {
			    LoadingWindow.m_NextState = Gameflow.GameState.Nurture;
			    LoadingWindow.m_NextScene = SceneID.ID.Gameplay;
			    LoadingWindow.m_NextWindow = WindowID.ID.HUDWindow;

			    m_Window.CloseWindow(WindowID.ID.TransitionWindow);
            }

			// Runs for both branches, after the loading targets are set.
			Singleton<DragonManager>.Instance.SetCurrentDragon(m_Data);

			//VO Dragon Name
			Singleton<VOManager>.Instance.PlayDragonName(m_Data.m_ID);
		} 
		else if (m_Data.m_ID == DragonID.Brushfire)
		{
			// Play click
			Singleton<AudioManager>.Instance.Play(AudioID_Global.ui_clic);

			// Brushfire Popup
			Singleton<WindowManager>.Instance.AddWindow(WindowID.ID.MessagePopup);
			// The popup is fetched right after AddWindow and its labels overwritten; the as cast
			// yields null if the window is not a MessagePopup.
			MessagePopup l_Popup = Singleton<WindowManager>.Instance.GetWindow(WindowID.ID.MessagePopup) as MessagePopup;

			// Setup Popup
			l_Popup.m_TitleLabel.text = Singleton<LocalizationManager>.Instance.GetString(LocID.id_NewDaily_FreeDragon_Text_01);
			l_Popup.m_MessageLabel.text = Singleton<LocalizationManager>.Instance.GetString(LocID.id_Tutorial_DailyBoard_03);

			// Play VO
			Singleton<VOManager>.Instance.Play(AudioID_Global.id_EggLock);
		}
		else
		{
			// Reaches the window through its static instance, not through m_Window.
			ChooseCharacterWindow.Instance.OpenShop(true);
		}
	}

    /// <summary>
    /// Opens the same popup as the Brushfire click, with the same title and the next tutorial
    /// message.
    /// </summary>
    public void NextPopup()
    {
        // Brushfire Popup
        Singleton<WindowManager>.Instance.AddWindow(WindowID.ID.MessagePopup);
        MessagePopup l_Popup = Singleton<WindowManager>.Instance.GetWindow(WindowID.ID.MessagePopup) as MessagePopup;

        // Setup Popup
        l_Popup.m_TitleLabel.text = Singleton<LocalizationManager>.Instance.GetString(LocID.id_NewDaily_FreeDragon_Text_01);
        l_Popup.m_MessageLabel.text = Singleton<LocalizationManager>.Instance.GetString(LocID.id_Tutorial_DailyBoard_04);

        if (Singleton<LocalizationManager>.Instance.CurrentLang == LanguageCode.EN)
        {
            // For English only, the localized message is replaced by this fixed text.
            l_Popup.m_MessageLabel.text = "Come back tomorrow for new stamps.";
        }
    }

}
