using UnityEngine;
using UnityEngine.Video;
using DRAVATRO_LayerWindow;

/// <summary>
/// The movie, in the Video state. Game audio is muted while it plays; at its end or on Back it goes
/// back to the selector, like CreditsWindow. m_Cadre shows the player's frames.
/// </summary>
public class VideoWindow : Window
{
	[Header("Video Window")]
	public VideoPlayer m_Player;
	public CanvasCadre m_Cadre;

	bool m_BtnClicked = false;

	protected override void Awake()
	{
		base.Awake();
		Singleton<DRAVATRO_Audio.AudioManager>.Instance.MuteAll(true);
		Singleton<Gameflow>.Instance.RegisterCallback(Gameflow.GameState.Video, Gameflow.CallbackType.Exit, OnExitVideo);
		m_Player.loopPointReached += OnVideoEnd;
		m_Player.Play();
	}

	void OnDestroy()
	{
		if (Singleton<Gameflow>.Exists())
		{
			Singleton<Gameflow>.Instance.UnregisterCallback(Gameflow.GameState.Video, Gameflow.CallbackType.Exit, OnExitVideo);
		}
		if (Singleton<DRAVATRO_Audio.AudioManager>.Exists())
		{
			Singleton<DRAVATRO_Audio.AudioManager>.Instance.MuteAll(false);
		}
	}

	protected override void Update()
	{
		base.Update();
		m_Cadre.m_RawImage.texture = m_Player.texture;
	}

	void OnVideoEnd(VideoPlayer i_Player)
	{
		OnClick_Back();
	}

	public void OnClick_Back()
	{
		if (!m_BtnClicked)
		{
			m_BtnClicked = true;
			LoadingWindow.m_AddWindowBefore = true;
			LoadingWindow.m_NextScene = SceneID.ID.ChooseCharacter;
			LoadingWindow.m_NextState = Gameflow.GameState.MainMenu;
			LoadingWindow.m_NextWindow = WindowID.ID.ChooseCharacterWindow;
			Singleton<WindowManager>.Instance.AddWindow(WindowID.ID.TransitionWindow);
		}
	}

	void OnExitVideo()
	{
		Close(true);
	}

	public override bool OnBackButton()
	{
		OnClick_Back();
		return true;
	}
}
