// Stands in for the UniWebView plugin: it prints what it would show; the host taps a link with "send WebView TapLink <url>".
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public enum UniWebViewTransitionEdge
{
	None
}

public struct UniWebViewMessage
{
	public string rawMessage;
}

public class UniWebView : MonoBehaviour
{
	public delegate void ReceivedMessageDelegate(UniWebView webView, UniWebViewMessage message);
	public delegate bool WebViewShouldCloseDelegate(UniWebView webView);

	public event ReceivedMessageDelegate OnReceivedMessage;
	public event WebViewShouldCloseDelegate OnWebViewShouldClose;

	public string url;
	public bool immersiveMode;
	public bool toolBarShow;

	List<string> m_Schemes = new List<string>();

	public void AddUrlScheme(string scheme)
	{
		m_Schemes.Add(scheme);
	}

	public void Load()
	{
		const string l_Asset = "file:///android_asset/";
		string l_Path = url.StartsWith(l_Asset) ? Path.Combine(Application.streamingAssetsPath, url.Substring(l_Asset.Length)) : url;
		Console.WriteLine("[webview] load " + url + (url.StartsWith(l_Asset) ? " -> " + l_Path + (File.Exists(l_Path) ? "" : " (missing)") : ""));
	}

	public void Show(bool fade = false, UniWebViewTransitionEdge direction = UniWebViewTransitionEdge.None, float duration = 0.4f, Action finishAction = null)
	{
		Console.WriteLine("[webview] show " + url);
		finishAction?.Invoke();
	}

	// The host's simulated tap on a link: a registered scheme goes to the game, anything else navigates in the view.
	public void TapLink(string i_Url)
	{
		int l_Colon = i_Url.IndexOf(':');
		if (l_Colon > 0 && m_Schemes.Contains(i_Url.Substring(0, l_Colon)) && OnReceivedMessage != null)
		{
			Console.WriteLine("[webview] message " + i_Url);
			OnReceivedMessage(this, new UniWebViewMessage { rawMessage = i_Url });
		}
		else
		{
			url = i_Url;
			Load();
		}
	}
}
