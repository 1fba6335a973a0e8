using UnityEngine;
using DRAVATRO_LayerWindow;
using TMPro;

/// <summary>
/// A yes/no question, used like MessagePopup: LoadQuitPopup opens it and hands it to the callback
/// in Start; callback_Accept runs only after Accept, once the popup is gone.
/// </summary>
public class ConfirmationPopup : Window
{
	[Header("Confirmation Popup")]
	public TextMeshProUGUI m_TitleLabel;
	public TextMeshProUGUI m_MessageLabel;

	public delegate void LoadedCallback(ConfirmationPopup ao_Popup);

	/// <summary>
	/// Static, so only one LoadQuitPopup request can be pending.
	/// </summary>
	private static LoadedCallback m_LoadedCallback;

	public delegate void m_CallbackEnd();
	public m_CallbackEnd callbackEnd;
	public m_CallbackEnd callback_Accept;

	void Start()
	{
		if (m_LoadedCallback != null)
		{
			m_LoadedCallback(this);
			m_LoadedCallback = null;
		}
	}

	void OnDestroy()
	{
		if (callbackEnd != null)
		{
			callbackEnd();
		}
	}

	public void SetInfoPopup(string i_Title, string i_Message)
	{
		m_TitleLabel.text = i_Title;
		m_MessageLabel.text = i_Message;
	}

	public void OnClick_Accept()
	{
		callbackEnd += callback_Accept;
		Close(false);
	}

	public void OnClick_Cancel()
	{
		Close(false);
	}

	/// <summary>
	/// Returns false if a request is already pending or the WindowManager is destroyed; the
	/// callback then never runs.
	/// </summary>
	public static bool LoadQuitPopup(LoadedCallback ao_Callback)
	{
		if (m_LoadedCallback == null && !Singleton<WindowManager>.IsDestroyed())
		{
			m_LoadedCallback = ao_Callback;
			Singleton<WindowManager>.Instance.AddWindow(WindowID.ID.ConfirmationPopup);
			return true;
		}
		return false;
	}

	public override bool OnBackButton()
	{
		OnClick_Cancel();
		return true;
	}
}
