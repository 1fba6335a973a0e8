using UnityEngine;
using DRAVATRO_LayerWindow;

/// <summary>
/// The privacy policy, opened from the selector with all audio muted and the selector's buttons
/// off; both come back when it goes.
/// </summary>
public class PrivacyWindow : Window
{
	public void OnClick_Close()
	{
		Close(false);
	}

	void OnDestroy()
	{
		if (Singleton<DRAVATRO_Audio.AudioManager>.Exists())
		{
			Singleton<DRAVATRO_Audio.AudioManager>.Instance.MuteAll(false);
		}
		if (ChooseCharacterWindow.Instance != null)
		{
			ChooseCharacterWindow.Instance.EnableButtons(true);
		}
	}

	public override bool OnBackButton()
	{
		OnClick_Close();
		return true;
	}
}
