/*
 * Shows a licence page from streaming assets in a full-screen web view, picking the HTML file by
 * platform type. A message from the page destroys the web view, keeps its raw text as a link and
 * opens the age-gate popup, which opens that link only on success; the window then closes.
 * OnDestroy removes any remaining web view and unmutes all audio.
 */
using UnityEngine;

public class EULAWindow : DRAVATRO_LayerWindow.Window
{
	string m_Link;
	UniWebView m_WebView;
	private string m_EulaApple = "EULA_Apple.html";
	private string m_EulaGoogle = "EULA_Google.html";
	private string m_EulaAmazon = "EULA_Amazon.html";

	protected override void Awake()
	{
		base.Awake();
		OpenEula();
	}

	void OpenEula()
	{
		string t_EulaPath = m_EulaApple;
		if(ApplicationSettings.GetPlatformType() == ApplicationSettings.PlatformType.Type_Android_Amazon)
		{
			t_EulaPath = m_EulaAmazon;
		}
		else
		{
			t_EulaPath = m_EulaGoogle;
		}
		GameObject t_WebGO = new GameObject("WebView");
		m_WebView = t_WebGO.AddComponent<UniWebView>();
		// Registered schemes make such links raise OnReceivedMessage rather than load in place.
		m_WebView.AddUrlScheme("http");
		m_WebView.AddUrlScheme("https");
		m_WebView.OnReceivedMessage += ReceivedMessage;
		m_WebView.url = UniWebViewHelper.streamingAssetURLForPath(t_EulaPath);
		m_WebView.OnWebViewShouldClose += CloseWebView;
		m_WebView.immersiveMode = true;
		m_WebView.toolBarShow = true;
		m_WebView.Load();
		m_WebView.Show(false, UniWebViewTransitionEdge.None, 0.4f, null);
	}

	void OnDestroy()
	{
		if(m_WebView != null)
		{
			Destroy(m_WebView.gameObject);
		}
		if(Singleton<DRAVATRO_Audio.AudioManager>.Exists())
		{
			Singleton<DRAVATRO_Audio.AudioManager>.Instance.MuteAll(false);
		}
	}

	public void ReceivedMessage(UniWebView i_View, UniWebViewMessage i_Message)
	{
		Destroy(m_WebView.gameObject);    
		m_Link = i_Message.rawMessage;
		AgeGatePopup.LoadPopup(OpenLink);
		Close(false);
	}

	private void OpenLink(bool i_Success)
	{
		if(i_Success)
		{
			Application.OpenURL(m_Link);
		}
	}

	public bool CloseWebView(UniWebView view)
	{
		Close(false);
		return true;
	}

	public override bool OnBackButton()
	{
		Close(false);
		return true;
	}
}
