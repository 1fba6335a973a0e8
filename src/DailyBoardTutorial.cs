using DRAVATRO_LayerWindow;

/// <summary>
/// The first visit of the daily board: the tutorial lasts while the board is open, so nothing else
/// (ads, daily checks) interrupts it. Back quits it; it also ends when the board is gone.
/// </summary>
public class DailyBoardTutorial : BaseTutorial
{
	public void Quit()
	{
		FinishTutorial();
	}

	void Update()
	{
		if (!WindowManager.Exists() || WindowManager.Instance.GetWindow(WindowID.ID.DailyBoardPopup) == null)
		{
			FinishTutorial();
		}
	}
}
