using UnityEngine;
using TMPro;
using DRAVATRO_LayerWindow;

/// <summary>
/// End of a training game: shows the gems won. Once it has closed, "ResultClose" sends the game's
/// HUD back to Nurture.
/// </summary>
public class ResultPopup : Window
{
	[Header("Result Popup")]
	public TextMeshProUGUI m_GemsLabel;

	void Start()
	{
		m_GemsLabel.text = "+" + GemsWon();
	}

	/// <summary>
	/// The game that is running; GameEnded has already doubled the count at the top level.
	/// </summary>
	int GemsWon()
	{
		if (FlightGame.Exists())
		{
			return FlightGame.Instance.GetGems();
		}
		if (BreathGame.Exists())
		{
			return BreathGame.Instance.GetGems();
		}
		if (RaftGame.Exists())
		{
			return RaftGame.Instance.GetGems();
		}
		return 0;
	}

	public void OnClick_Close()
	{
		Close(false);
	}

	protected override void WindowClosed()
	{
		base.WindowClosed();
		MessageManager.Broadcast("ResultClose");
	}

	public override bool OnBackButton()
	{
		OnClick_Close();
		return true;
	}
}
