/*
 * Drives the raft minigame's HUD: each frame it copies the timer, progress and gem count from the
 * RaftGame singleton into its labels and bar. App pause, focus loss and the back button all open a
 * pause popup, unless a pause or result popup is already shown. It reacts to messages subscribed
 * in Awake and unsubscribed in OnDestroy. Quitting and closing the result both go through Quit,
 * which reports the activity, sets where loading goes next, opens the transition window and closes
 * the HUD.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DRAVATRO_LayerWindow;

public class RaftHUDWindow : DRAVATRO_LayerWindow.Window
{
    [Header("RaftHUDWindow")]
    public TextMeshProUGUI	m_GemsLabel;
    public TextMeshProUGUI	m_TimerLabel;
    public Image			m_ProgressBar;
    public GameObject[]		m_Objs;
    public GameObject		m_ButtonPause;

    //  -------------------------------------------------------------------------------
    protected override void Awake()
    {
        base.Awake();

        // Each listener added here is removed in OnDestroy with the same name and handler, so a
        // new one needs a matching removal there.
        MessageManager.AddListener("QuitMinigame", QuitMinigame);
        MessageManager.AddListener("ResultClose", ResultClose);
        MessageManager.AddListener("DisableHUD", DisableHUD);
        MessageManager.AddListener("GamePaused", GamePaused);
        MessageManager.AddListener("GameUnpaused", GameUnpaused);
    }

    //  -------------------------------------------------------------------------------
    void OnDestroy()
    {
        MessageManager.RemoveListener("QuitMinigame", QuitMinigame);
        MessageManager.RemoveListener("ResultClose", ResultClose);
        MessageManager.RemoveListener("DisableHUD", DisableHUD);
        MessageManager.RemoveListener("GamePaused", GamePaused);
        MessageManager.RemoveListener("GameUnpaused", GameUnpaused);
    }

    //  -------------------------------------------------------------------------------
    protected override void Update()
    {
        base.Update();

        // Labels update only while a RaftGame exists and is enabled; otherwise they keep their
        // last values.
        if (RaftGame.Exists() && RaftGame.Instance.enabled)
        {
            m_TimerLabel.text = RaftGame.Instance.GetTimeString();
            m_ProgressBar.fillAmount = RaftGame.Instance.GetProgress();
            // For example, 12 gems shows as "+12".
            m_GemsLabel.text = "+" + RaftGame.Instance.GetGems().ToString();
        }

        // Holding W opens the result popup; the null check stops a second one from being added on
        // every frame the key stays down.
        if (Input.GetKey(KeyCode.W) && WindowManager.Instance.GetWindow(WindowID.ID.ResultPopup) == null)
        {
            WindowManager.Instance.AddWindow(WindowID.ID.ResultPopup, null);
        }
    }

    //  -------------------------------------------------------------------------------
    void OnApplicationPause(bool i_Paused)
    {
        if (i_Paused)
        {
            // Pausing and losing focus can both fire, but OnClick_Pause's popup checks keep it to
            // one pause popup.
            OnClick_Pause();
        }
    }

    //  -------------------------------------------------------------------------------
    void OnApplicationFocus(bool i_Focus)
    {
        if (!i_Focus)
        {
            OnClick_Pause();
        }
    }

    //  -------------------------------------------------------------------------------
    public void PlayIn()
    {
        m_Animator.SetTrigger("In");
    }

    //  -------------------------------------------------------------------------------
    public void DisableHUD()
    {
        // Hides every object in m_Objs; nothing in this class shows them again.
        foreach (GameObject t_Obj in m_Objs)
        {
            t_Obj.SetActive(false);
        }
    }

    //  -------------------------------------------------------------------------------
    public void GamePaused()
    {
        m_ButtonPause.SetActive(false);
    }

    //  -------------------------------------------------------------------------------
    public void GameUnpaused()
    {
        m_ButtonPause.SetActive(true);
    }

    #region USER INPUTS

    //  -------------------------------------------------------------------------------
    public void OnClick_Pause()
    {
        // A pause popup never opens on top of an existing pause or result popup.
        if (WindowManager.Instance.GetWindow(WindowID.ID.PausePopup) == null &&
            WindowManager.Instance.GetWindow(WindowID.ID.ResultPopup) == null)
        {
            WindowManager.Instance.AddWindow(WindowID.ID.PausePopup, null);
        }
    }

    #endregion



    //  -------------------------------------------------------------------------------
    public void QuitMinigame()
    {
        // GameEnded goes out before the pause popup is removed and the run is reported as not
        // completed.
        MessageManager.Broadcast("GameEnded");

        WindowManager.Instance.RemoveWindow(WindowID.ID.PausePopup);

        Quit(false);
    }

    //  -------------------------------------------------------------------------------
    public void ResultClose()
    {
        Quit(true);
    }

    //  -------------------------------------------------------------------------------
    void Quit(bool i_Completed)
    {
        // Only a completed run counts as finishing the activity; quitting does not.
        RequestManager.Instance.ActivityFinished(RequestManager.RequestType.Raft, i_Completed);

        // These static fields tell the loading flow its target state, scene and window, so they
        // are set before the transition window is added.
        LoadingWindow.m_NextState = Gameflow.GameState.Nurture;
        LoadingWindow.m_NextScene = SceneID.ID.Gameplay;
        LoadingWindow.m_NextWindow = WindowID.ID.HUDWindow;

        WindowManager.Instance.AddWindow(WindowID.ID.TransitionWindow, null);

        Close(false);
    }

    //  -------------------------------------------------------------------------------
    public override bool OnBackButton()
    {
        // Returns true after the pause request even when no popup was opened.
        OnClick_Pause();

        return true;
    }
}
