using UnityEngine;
using DRAVATRO_LayerWindow;

/// <summary>
/// The privacy policy, opened from the selector with all audio muted and the selector's buttons
/// off; both come back when it goes. Its link leaves the app only past the age gate.
/// </summary>
public class PrivacyWindow : Window
{
	[Header("Privacy Window")]
	public string m_URL;

	public void OnClick_Link()
	{
		AgeGatePopup.LoadPopup(OpenLink);
	}

	void OpenLink(bool i_Success)
	{
		if (i_Success)
		{
			Application.OpenURL(m_URL);
		}
	}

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
