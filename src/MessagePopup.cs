/*
 * Shows a title and a message and closes on its button or the back key. Callers either set the
 * text right after adding the window through Show, or register a one-shot callback through
 * LoadPopup that Start hands the new instance to. callbackEnd runs when the object is destroyed.
 */
using UnityEngine;
using DRAVATRO_LayerWindow;
using TMPro;

public class MessagePopup : Window
{
	[Header( "Message Popup" )]
	public TextMeshProUGUI m_TitleLabel;
	public TextMeshProUGUI m_MessageLabel;

	public delegate void LoadedCallback( MessagePopup ao_Popup );

	/// <summary>
	/// Static so it lives between the LoadPopup call and the new instance's Start; non-null means a
	/// load is pending.
	/// </summary>
	private static LoadedCallback m_LoadedCallback;

	void Start()
	{
		if( m_LoadedCallback != null )
		{
			m_LoadedCallback( this );
			m_LoadedCallback = null;
		}
	}

	public delegate void m_CallbackEnd();
	public m_CallbackEnd callbackEnd;

	void OnDestroy()
	{
		if( callbackEnd != null )
		{
			callbackEnd();
		}
	}

	public void OnClick_Resume()
	{
		Close( false );
	}

	public void SetInfoPopup( string _Title, string _message )
	{
		m_TitleLabel.text = _Title;
		m_MessageLabel.text = _message;
	}

	// UTILITY FUNCTIONS
	public static void Show(string i_Title, string i_Message)
	{
		Singleton<WindowManager>.Instance.AddWindow( WindowID.ID.MessagePopup );
		var l_Window = Singleton<WindowManager>.Instance.GetWindow( WindowID.ID.MessagePopup ) as MessagePopup;
		l_Window.SetInfoPopup(i_Title, i_Message);
	}

	public static bool LoadPopup(LoadedCallback ao_Callback)
	{
		// A second request is refused while one is pending, and any request is refused once the
		// WindowManager singleton is destroyed.
		if(m_LoadedCallback == null && !Singleton<WindowManager>.IsDestroyed())
		{
			m_LoadedCallback = ao_Callback;
			Singleton<WindowManager>.Instance.AddWindow(WindowID.ID.MessagePopup);
			return true;
		}
		return false;
	}

	public override bool OnBackButton()
	{
		OnClick_Resume();
		return true;
	}
}
