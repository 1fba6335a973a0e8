/// <summary>
/// The first daily spin: it runs from the popup's opening until the player stops the reel
/// (RewardStart, then RewardStop); the popup skips its voice line meanwhile. Back quits it.
/// </summary>
public class DailyRewardsTutorial : BaseTutorial
{
	private const int STATE_START = 2;
	private const int STATE_STOP = 3;

	public void Quit()
	{
		FinishTutorial();
	}

	protected override void InitStateMachine()
	{
		// Common
		base.InitStateMachine();

		m_SM.AddState(STATE_START);
		m_SM.AddState(STATE_STOP);
		m_SM.SetState(STATE_START);
	}

	public override void Proceed(TutorialAction i_Action)
	{
		base.Proceed(i_Action);

		if (i_Action == TutorialAction.RewardStart && m_SM.CurrentState == STATE_START)
		{
			m_SM.SetState(STATE_STOP);
		}
		else if (i_Action == TutorialAction.RewardStop && m_SM.CurrentState == STATE_STOP)
		{
			FinishTutorial();
		}
	}
}
