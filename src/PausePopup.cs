/*
 * Pauses play while open: Start broadcasts GamePaused, sets timeScale to 0 and pauses the raft log
 * sound when a RaftGame exists. WindowClosed sets timeScale back to 1 and broadcasts QuitMinigame
 * or GameUnpaused according to m_QuitMiniGame, which the quit and resume handlers set before
 * closing.
 */
using DRAVATRO_LayerWindow;
using UnityEngine;
using TMPro;

public class PausePopup : Window
{
	[Header( "Pause Popup" )]
	public TextMeshProUGUI m_TitleLabel;

	public bool m_QuitMiniGame = false;

	void Start()
	{
		MessageManager.Broadcast( "GamePaused" );
		UnityEngine.Time.timeScale = 0;
		m_TitleLabel.text = Singleton<LocalizationManager>.Instance.GetString( LocID.id_Pause_Title );

		if( Singleton<RaftGame>.Exists() )
			Singleton<DRAVATRO_Audio.AudioManager>.Instance.Pause( DRAVATRO_Audio.AudioID_Global.gp_floating_log1 );
	}
	protected override void WindowClosed()
	{
		base.WindowClosed();
		UnityEngine.Time.timeScale = 1;
		if( m_QuitMiniGame )
		{
			MessageManager.Broadcast( "QuitMinigame" );
		}
		else
		{
			MessageManager.Broadcast( "GameUnpaused" );
		}
	}

	public void OnClick_Quit()
	{
		m_QuitMiniGame = true;
		Close( false );
	}

	public void OnClick_Resume()
	{
		m_QuitMiniGame = false;
		if( Singleton<RaftGame>.Exists() )
			Singleton<DRAVATRO_Audio.AudioManager>.Instance.Play( DRAVATRO_Audio.AudioID_Global.gp_floating_log1, null  );
		Close( false );
	}

	public override bool OnBackButton()
	{
		// The back key quits the minigame rather than resuming it.
		OnClick_Quit();
		return true;
	}
}
