using UnityEngine;
using DRAVATRO_LayerWindow;

/// <summary>
/// Photo mode over the garden: the HUD hides while it is open and comes back when it closes.
/// </summary>
public class PictureWindow : Window
{
	[Header("Picture Window")]
	[AnimatorParameter]
	public string m_Flash;

	public void OnClick_TakePicture()
	{
		m_Animator.SetTrigger(m_Flash);
		// The engine writes the file into persistentDataPath on a device.
		Application.CaptureScreenshot("Photo_" + System.DateTime.Now.Ticks + ".png");
	}

	public void OnClick_Close()
	{
		Close(false);
	}

	protected override void WindowClosed()
	{
		base.WindowClosed();
		if (HUDWindow.Instance != null)
		{
			HUDWindow.Instance.Activate(true);
		}
	}

	public override bool OnBackButton()
	{
		OnClick_Close();
		return true;
	}
}
