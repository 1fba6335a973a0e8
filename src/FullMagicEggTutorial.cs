/*
 * Runs a one-state tutorial for the full magic egg. InitStateMachine registers EggStart with
 * Enter_01 as its load callback; Enter_01 caches the egg popup and shows the tutorial text. In
 * Proceed, FullMagicEggStart removes the popup and calls PauseTutorialTemp toward EggPressed.
 * TutorialNext, only while in EggStart, re-enables the popup button, unlocks and collects the
 * magic egg reward, marks it shown and finishes.
 */
using DRAVATRO_Audio;
using DRAVATRO_LayerWindow;
using DRAVATRO_StateMachine;

public class FullMagicEggTutorial : BaseTutorial
{
    private EggPopup popup;

    public void Quit()
    {
        FinishTutorial();
    }

    protected override void InitStateMachine()
    {
        // Common
        base.InitStateMachine();

        // State 01
        m_SM.AddState((int)FullMagicEggTutorialState.EggStart);
        m_SM.AddCallback((int)FullMagicEggTutorialState.EggStart, StateMachine.CallbackType.LOAD, Enter_01);
        PauseTutorialTemp(1f, (int)FullMagicEggTutorialState.EggStart);
    }

    public override void Proceed(TutorialAction i_Action)
    {
        base.Proceed(i_Action);

        switch (i_Action)
        {
            case TutorialAction.FullMagicEggStart:
                RemovePopup();
                PauseTutorialTemp(3.5f, (int)FullMagicEggTutorialState.EggPressed);
                break;
            case TutorialAction.TutorialNext:
                if (m_SM.CurrentState == (int)FullMagicEggTutorialState.EggStart)
                {
                    // popup is set only in Enter_01, so this line relies on the EggStart load
                    // callback having run first.
                    popup.m_Button.GetComponent<EventButton>().disabled = false;
                    Singleton<DailyRewardManager>.Instance.UnlockMagicEgg();
                    Singleton<DailyRewardManager>.Instance.CollectReward();
                    Singleton<DailyRewardManager>.Instance.SetRewardShown(true);
                    FinishTutorial();
                }
                break;
        }
    }

    private void Enter_01()
    {
        popup = (WindowManager.Instance.GetWindow(WindowID.ID.EggPopup) as EggPopup);
        ShowText(LocID.id_Tutorial_DailyBoard_05, true);
    }
}
