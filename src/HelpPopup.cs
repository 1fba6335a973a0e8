/*
 * Pages through a list of help entries, each made of a localized title, localized text and an icon
 * sprite. Start and every previous or next click go through OnPageChange, which redraws the panel,
 * the dot row and both buttons' disabled state from m_CurrentPanel alone. Closing shows the
 * character button on ChooseCharacterWindow again.
 */
using UnityEngine;
using DRAVATRO_LayerWindow;
using UnityEngine.UI;
using TMPro;

public class HelpPopup : Window
{
	#region Variables

	[Header("Help Popup")]
	public HelpInfo[] m_HelpInfos;
	public TextMeshProUGUI m_Title;

	[Header("Panel")]
	public Image m_Image;
	public TextMeshProUGUI m_TitlePanel;
	public TextMeshProUGUI m_TextPanel;

	[Header("Buttons")]
	public EventButton m_BtnPrevious;
	public EventButton m_BtnNext;

	[Header("Dots")]
	public Image[] m_Dots;
	public Sprite m_DotActive;
	public Sprite m_DotDisable;

	/// <summary>
	/// Index into m_HelpInfos of the page on screen; it starts at 0, so the first entry is shown
	/// first.
	/// </summary>
	private int m_CurrentPanel;

	#endregion

	#region Functions

	protected override void WindowClosed()
	{
		base.WindowClosed();
		ChooseCharacterWindow.Instance.m_CharacterButton.gameObject.SetActive( true );
	}

	protected override void Awake()
	{
		base.Awake();
		m_Title.text = Singleton<LocalizationManager>.Instance.GetString( LocID.id_Help );
	}

	void Start()
	{
		OnPageChange();
	}

	public void OnPageChange()
	{
		if( m_CurrentPanel == 0 )
		{
			m_BtnPrevious.disabled = true;
		}
		else
		{
			m_BtnPrevious.disabled = false;
		}

		// With three entries the next button is disabled at index 2, the last page.
		if( m_CurrentPanel == ( m_HelpInfos.Length -1 ) )
		{
			m_BtnNext.disabled = true;
		}
		else
		{
			m_BtnNext.disabled = false;
		}

		// Only the dot at the current index gets the active sprite, so a dot whose index has no
		// matching entry always stays inactive.
		for( int i = 0; i < m_Dots.Length; ++i )
		{
			if( i == m_CurrentPanel )
			{
				m_Dots[i].sprite = m_DotActive;
			}
			else
			{
				m_Dots[i].sprite = m_DotDisable;
			}
		}

		m_Image.sprite = m_HelpInfos[m_CurrentPanel].GetIcon();
		m_TitlePanel.text = m_HelpInfos[m_CurrentPanel].GetTitle();
		m_TextPanel.text = m_HelpInfos[m_CurrentPanel].GetText();
	}

	/// <summary>
	/// These handlers do no bounds check; OnPageChange disables the previous button on page 0 and
	/// the next button on the last page.
	/// </summary>
	public void OnClick_Previous()
	{
		m_CurrentPanel--;
		OnPageChange();
	}

	public void OnClick_Next()
	{
		m_CurrentPanel++;
		OnPageChange();
	}

	public void OnClick_Close()
	{
		Close( false );
	}

	public override bool OnBackButton()
	{
		OnClick_Close();
		return true;
	}

	#endregion

	#region Subclasses

	[System.Serializable]
	public class HelpInfo
	{
		[Enum(typeof(LocID))] public string m_TitleID;
		[Enum(typeof(LocID))] public string m_TextID;
		public ResourcesAsset m_Icon;

		public string GetTitle()
		{
			return Singleton<LocalizationManager>.Instance.GetString( m_TitleID );
		}

		public string GetText()
		{
			return Singleton<LocalizationManager>.Instance.GetString( m_TextID );
		}

		/// <summary>
		/// Loads the sprite through the asset reference on each call; nothing is cached here.
		/// </summary>
		public Sprite GetIcon()
		{
			return m_Icon.Load<Sprite>();
		}
	}

	#endregion
}
