using DRAVATRO_Audio;
using DRAVATRO_LayerWindow;
using DRAVATRO_StateMachine;

/// <summary>
/// Level max tutorial manager.
/// </summary>
public class LevelMaxTutorial : BaseTutorial
{
    #region Public Methods

    /// <summary>
    /// Quit this instance.
    /// </summary>
    public void Quit()
    {
        AudioManager.Instance.Stop(AudioID_Global.ui_powpow);
        FinishTutorial();
    }

    /// <summary>
    /// Inits the state machine.
    /// </summary>
    protected override void InitStateMachine()
    {
        // Common
        base.InitStateMachine();

        // State 1
        m_SM.AddState((int)LevelMaxTutorialState.Level1);
        // Enter_01 starts the looping-style ui_powpow sound; it is stopped when leaving Level2 or
        // on Quit.
        m_SM.AddCallback((int)LevelMaxTutorialState.Level1, StateMachine.CallbackType.LOAD, Enter_01);

        // State 2
        m_SM.AddState((int)LevelMaxTutorialState.Level2);
        m_SM.AddCallback((int)LevelMaxTutorialState.Level2, StateMachine.CallbackType.LOAD, Enter_02);

        // Initial state: tutorial start
        PauseTutorialTemp(1f, (int)LevelMaxTutorialState.Level1);
    }

    /// <summary>
    /// Proceed the specified i_Action.
    /// </summary>
    /// <param name="i_Action">The tutorial action.</param>
    public override void Proceed(TutorialAction i_Action)
    {
        base.Proceed(i_Action);

        switch (i_Action)
        {
            case TutorialAction.LevelMaxStart:
                RemovePopup();

                // LevelMaxStart jumps to Level2 after a delay, skipping the TutorialNext path from
                // Level1.
                PauseTutorialTemp(3.5f, (int)LevelMaxTutorialState.Level2);
                break;
            case TutorialAction.TutorialNext:
                if (m_SM.CurrentState == (int)LevelMaxTutorialState.Level1)
                {
                    // A manual advance goes to Level2 at once, with no pause.
                    m_SM.SetState((int)LevelMaxTutorialState.Level2);
                }
                else if (m_SM.CurrentState == (int)LevelMaxTutorialState.Level2)
                {
                    // The HUD may not exist, so its max-level effects are switched off only when
                    // the window is found.
                    if (WindowManager.Instance.GetWindow(WindowID.ID.HUDWindow) != null)
                    {
                        (WindowManager.Instance.GetWindow(WindowID.ID.HUDWindow) as HUDWindow).DeactivateMaxLevelFX();
                    }

                    // This stops the sound Enter_01 started, before finishing. Without it the
                    // sound would keep playing after the tutorial.
                    AudioManager.Instance.Stop(AudioID_Global.ui_powpow);

                    FinishTutorial();
                }
                break;
        }
    }
    #endregion

    #region Private Methods
    private void Enter_01()
    {
        ShowText(LocID.id_Tutorial_MaxLevel_01, true);

        // The null transform passed here plays the sound without attaching it to any object.
        AudioManager.Instance.Play(AudioID_Global.ui_powpow, null);
    }
    private void Enter_02()
    {
        ShowText(LocID.id_Tutorial_MaxLevel_02, true);
    }
    #endregion
}
