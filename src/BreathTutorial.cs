using UnityEngine;

/// <summary>
/// The breath game's tutorial: the player taps a balloon, then a piñata. While the tutorial waits
/// for a tap, BreathGame spawns that item and hands it over in m_GameItem, where the hand points.
/// BreathGem reports both taps on every hit, so a pause after the balloon drops the second one.
/// </summary>
public class BreathTutorial : BaseTutorial
{
	private const int STATE_BALLOON = 2;
	private const int STATE_PINATA = 3;

	public static Transform m_GameItem;

	protected override void InitStateMachine()
	{
		// Common
		base.InitStateMachine();

		m_SM.AddState(STATE_BALLOON);
		m_SM.AddCallback(STATE_BALLOON, DRAVATRO_StateMachine.StateMachine.CallbackType.LOAD, () => Wait(TutorialAction.TapBalloon));
		m_SM.AddState(STATE_PINATA);
		m_SM.AddCallback(STATE_PINATA, DRAVATRO_StateMachine.StateMachine.CallbackType.LOAD, () => Wait(TutorialAction.TapPinata));
		m_SM.SetState(STATE_BALLOON);
	}

	public override void Proceed(TutorialAction i_Action)
	{
		base.Proceed(i_Action);

		if (i_Action == TutorialAction.TapBalloon && m_SM.CurrentState == STATE_BALLOON)
		{
			RemoveHand();
			PauseTutorialTemp(1f, STATE_PINATA);
		}
		else if (i_Action == TutorialAction.TapPinata && m_SM.CurrentState == STATE_PINATA)
		{
			FinishTutorial();
		}
	}

	void Update()
	{
		if (m_GameItem != null)
		{
			ShowHand(m_GameItem.position, TutorialPopup.HandAnim.Tap);
			m_GameItem = null;
		}
	}

	private void Wait(TutorialAction i_Action)
	{
		Singleton<TutorialManager>.Instance.m_CurrentAction = i_Action;
	}
}
