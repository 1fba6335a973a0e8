/*
 * Heads-up display for the flight minigame that copies the timer, progress and gems from
 * FlightGame each frame. It reacts to broadcast messages by hiding itself, toggling the pause
 * button or leaving. Pausing opens a pause popup unless a pause or result popup is already open,
 * and losing focus or pausing the app does the same. Leaving stores the nurture gameplay scene on
 * LoadingWindow, reports the flight activity as completed or not, adds the transition window and
 * closes.
 */
using UnityEngine;
using DRAVATRO_LayerWindow;

public class FlightHUDWindow : Window
{
    #region attributes

    [Header("FlightHUDWindow")]
    public TMPro.TextMeshProUGUI m_GemsLabel;
    public TMPro.TextMeshProUGUI m_TimerLabel;
    public UnityEngine.UI.Image m_ProgressBar;

    public GameObject[] m_Objs;
    public GameObject  m_ButtonPause;
    #endregion

    #region methods base
    protected override void Awake()
    {
        base.Awake();

        // Each listener added here is removed in OnDestroy; adding another requires a matching
        // removal there.
        MessageManager.AddListener("QuitMinigame", QuitMinigame);
        MessageManager.AddListener("ResultClose", ResultClose);
        MessageManager.AddListener("DisableHUD", DisableHUD);

        MessageManager.AddListener("GamePaused", GamePaused);
        MessageManager.AddListener("GameUnpaused", GameUnpaused);
    }

    private void OnDestroy()
    {
        MessageManager.RemoveListener("QuitMinigame", QuitMinigame);
        MessageManager.RemoveListener("ResultClose", ResultClose);
        MessageManager.RemoveListener("DisableHUD", DisableHUD);

        MessageManager.RemoveListener("GamePaused", GamePaused);
        MessageManager.RemoveListener("GameUnpaused", GameUnpaused);
    }

    protected override void Update()
    {
        base.Update();

        // Labels change only while a FlightGame exists and is enabled, so they keep their last
        // values once it is disabled.
        if(FlightGame.Exists() && FlightGame.Instance.enabled)
        {
            m_TimerLabel.text = FlightGame.Instance.GetTimeString();
            m_ProgressBar.fillAmount = FlightGame.Instance.GetProgress();
            m_GemsLabel.text = "+" + FlightGame.Instance.GetGems().ToString();
        }

        // Holding W opens the result popup; the null check stops another one opening on each frame
        // the key is held.
        if (Input.GetKey(KeyCode.W) && WindowManager.Instance.GetWindow(WindowID.ID.ResultPopup) == null)
        {
            WindowManager.Instance.AddWindow(WindowID.ID.ResultPopup);
        }
    }

    void OnApplicationPause(bool i_Paused)
    {
        // Pausing the app or losing focus goes through OnClick_Pause, so no second popup opens
        // over a pause or result popup.
        if (i_Paused)
        {
            OnClick_Pause();
        }
    }

    void OnApplicationFocus(bool i_Focus)
    {
        if (!i_Focus)
        {
            OnClick_Pause();
        }
    }
    #endregion

    #region methods update panel
    public void PlayIn()
    {
        m_Animator.SetTrigger("In");
    }

    public void DisableHUD()
    {
        foreach (GameObject l_Obj in m_Objs)
        {
            l_Obj.SetActive(false);
        }
    }

    public void GamePaused()
    {
        m_ButtonPause.SetActive(false);
    }

    public void GameUnpaused()
    {
        m_ButtonPause.SetActive(true);
    }
    #endregion

    #region methods callbacks

    public void OnClick_Pause()
    {
        if (WindowManager.Instance.GetWindow(WindowID.ID.PausePopup) == null && WindowManager.Instance.GetWindow(WindowID.ID.ResultPopup) == null)
        {
            WindowManager.Instance.AddWindow(WindowID.ID.PausePopup);
        }
    }

    /// <summary>
    /// Leaving early counts as not completed, while ResultClose passes true; it broadcasts
    /// GameEnded and removes the pause popup first.
    /// </summary>
    public void QuitMinigame()
    {
        MessageManager.Broadcast("GameEnded");
        WindowManager.Instance.RemoveWindow(WindowID.ID.PausePopup);
        Quit(false);
    }

    public void ResultClose()
    {
        Quit(true);
    }

    void Quit(bool i_Completed)
    {
        RequestManager.Instance.ActivityFinished(RequestManager.RequestType.Flight, i_Completed);
        
        LoadingWindow.m_NextState = Gameflow.GameState.Nurture;
        LoadingWindow.m_NextScene = SceneID.ID.Gameplay;
        LoadingWindow.m_NextWindow = WindowID.ID.HUDWindow;
        // The transition window is added before Close here, so the LoadingWindow targets must
        // already be set.
        WindowManager.Instance.AddWindow(WindowID.ID.TransitionWindow);

        Close(false);
    }

    public override bool OnBackButton()
    {
        OnClick_Pause();
        return true;
    }
    #endregion
}
