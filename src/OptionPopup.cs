/*
 * Toggles sound and music and keeps both icons in step with OptionsManager. Each toggle broadcasts
 * the negation of the current flag, then SetupPopup reads both flags again, so the icons show
 * whatever OptionsManager holds once the broadcast returns.
 */
using DRAVATRO_LayerWindow;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class OptionPopup : Window
{
	[Header( "Option Popup" )]
	public Image	m_IcoSound;
	public Image	m_IcoMusic;

	public Sprite	m_IcoSound_Active;
	public Sprite	m_IcoSound_Inactive;

	public Sprite	m_IcoMusic_Active;
	public Sprite	m_IcoMusic_Inactive;

	void Start()
	{
		SetupPopup();
	}

	private void SetupPopup()
	{
		if( Singleton<OptionsManager>.Instance.SoundsActive )
		{
			m_IcoSound.sprite = m_IcoSound_Active;
		}
		else
		{
			m_IcoSound.sprite = m_IcoSound_Inactive;
		}

		if( Singleton<OptionsManager>.Instance.MusicActive )
		{
			m_IcoMusic.sprite = m_IcoMusic_Active;
		}
		else
		{
			m_IcoMusic.sprite = m_IcoMusic_Inactive;
		}
	}

	public void OnClick_OK()
	{
		Close( false );
	}

	public void OnClick_Credits()
	{
	}

	public void OnClick_Sounds()
	{
		// With sounds on, this broadcasts EnableSound with false.
		MessageManager.Broadcast( "EnableSound", !Singleton<OptionsManager>.Instance.SoundsActive );
		SetupPopup();
	}

	public void OnClick_Music()
	{
		MessageManager.Broadcast( "EnableMusic", !Singleton<OptionsManager>.Instance.MusicActive );
		SetupPopup();
	}

}
