/*
 * Runs a two-step raft tutorial on the base state machine. Setup registers states 2 and 3 and asks
 * for a half-second temporary pause aimed at state 2, whose entry shows rafting text and a tap
 * hand. A raft move asks for a pause aimed at state 3, which swaps in new text and removes the
 * hand. A next action in state 3 sets the start-game flag and finishes the tutorial.
 */
using UnityEngine;
using StateMachineCallback = DRAVATRO_StateMachine.StateMachine.StateMachineCallback ;
using CallbackType = DRAVATRO_StateMachine.StateMachine.CallbackType ;

public class RaftTutorial : BaseTutorial {
    public bool m_Started = false;
    private bool m_StartGame = false;

    public bool StartGame() {
        return m_StartGame;
    }

    protected override void InitStateMachine() {
        base.InitStateMachine();

        m_SM.AddState(2);
        m_SM.AddCallback(2, CallbackType.LOAD, Enter_02);

        m_SM.AddState(3);
        m_SM.AddCallback(3, CallbackType.LOAD, Enter_03);

        PauseTutorialTemp(0.5f, 2);
    }

    public override void Proceed(TutorialAction i_Action) {
        base.Proceed(i_Action);
        switch (i_Action) {
            case TutorialAction.RaftMoved:
                // Skipped while paused, so raft moves during a pause request no second pause.
                if (!IsPaused())
                    PauseTutorialTemp(0.5f, 3);
                break;
            case TutorialAction.TutorialNext:
                // Next counts only in state 3; earlier presses leave the start-game flag false.
                if (m_SM.CurrentState == 3) {
                    m_StartGame = true;
                    FinishTutorial();
                }
                break;
        }
    }

    private void Enter_02() {
        ShowText(LocID.id_Tutorial_Rafting_01, false);
        float laneOffset = Singleton<RaftGame>.Instance.m_LaneOffset;
        // The hand is drawn one lane offset left of the dragon along x.
        ShowHand(Singleton<Dragon>.Instance.transform.position + new Vector3(-laneOffset, 0f, 0f), TutorialPopup.HandAnim.Tap);

        m_Started = true;
    }

    private void Enter_03() {
        ShowText(LocID.id_Tutorial_Flight_03, true);
        RemoveHand();
    }
}
