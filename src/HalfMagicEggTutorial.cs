/*
 * Runs a one-state tutorial for the half magic egg, with EggStart registered with Enter_01 as its
 * load callback, which caches the egg popup and shows the tutorial text. In Proceed,
 * HalfMagicEggStart removes the popup and calls PauseTutorialTemp toward EggPressed, and
 * HalfMagicEggAccept does nothing. TutorialNext, only while in EggStart, re-enables the popup
 * button, collects the reward, marks it shown, removes the popup and finishes.
 */
using DRAVATRO_Audio;
using DRAVATRO_LayerWindow;
using DRAVATRO_StateMachine;

public class HalfMagicEggTutorial : BaseTutorial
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
        m_SM.AddState((int)HalfMagicEggTutorialState.EggStart);
        m_SM.AddCallback((int)HalfMagicEggTutorialState.EggStart, StateMachine.CallbackType.LOAD, Enter_01);

        PauseTutorialTemp(1f, (int)HalfMagicEggTutorialState.EggStart);
    }

    public override void Proceed(TutorialAction i_Action)
    {
        base.Proceed(i_Action);

        switch (i_Action)
        {
            case TutorialAction.HalfMagicEggStart:
                RemovePopup();
                PauseTutorialTemp(3.5f, (int)HalfMagicEggTutorialState.EggPressed);
                break;
            case TutorialAction.HalfMagicEggAccept:
                break;
            case TutorialAction.TutorialNext:
                if (m_SM.CurrentState == (int)HalfMagicEggTutorialState.EggStart)
                {
                    popup.m_Button.GetComponent<EventButton>().disabled = false;
                    // Unlike the full egg tutorial, UnlockMagicEgg is not called here; the reward
                    // is only collected.
                    Singleton<DailyRewardManager>.Instance.CollectReward();
                    Singleton<DailyRewardManager>.Instance.SetRewardShown(true);
                    RemovePopup();
                    FinishTutorial();
                }
                break;
        }
    }

    private void Enter_01()
    {
        popup = (WindowManager.Instance.GetWindow(WindowID.ID.EggPopup) as EggPopup);
        ShowText(LocID.id_Tutorial_DailyBoard_02, true);
    }
}
