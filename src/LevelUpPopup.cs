/*
 * Shows the reward for the current dragon's first pending level-up: a choice among fashion items
 * tied to that level, or a fixed gem reward once the level is past the end of m_LevelXP. The flags
 * record how the popup was left, and WindowClosed reads them to finish the level-up on the dragon
 * or to reopen this popup for another pending level. Update closes it while the dragon is in
 * transition.
 */
using DRAVATRO_LayerWindow;
using UnityEngine;
using TMPro;

public class LevelUpPopup : Window
{
	[Header( "Level Up Popup" )]
	public TextMeshProUGUI	m_LevelLabel;
	public TextMeshProUGUI	m_GemsLabel;

	public LevelUpItem[]	m_Items;
	public	GameObject		m_ChooseItem;
	public	GameObject		m_GetGems;
	public	GameObject		m_BtnOk;

	[Header( "Localization" )]
	public TextMeshProUGUI	m_TitleLabel;
	public TextMeshProUGUI	m_InstructionLabel;


	System.Collections.Generic.List<FashionDatas.Data> m_ListItems;

	private bool m_FashionChosen		= false;
	private bool m_PlayAnimWin			= false;
	/// <summary>
	/// Set by the first exit path, so later clicks, back presses or FX callbacks do nothing, and
	/// WindowClosed can tell a deliberate exit from the close forced by Update.
	/// </summary>
	private bool m_ButtonClicked		= false;

	protected override void Awake()
	{
		base.Awake();
		if( HUDWindow.Instance != null )
		{
			HUDWindow.Instance.m_LevelDisplay.UpdateLevelUp();
		}

		Singleton<TutorialManager>.Instance.EnterLevelUp();
		Singleton<TutorialManager>.Instance.ActionCompleted( TutorialAction.LevelUpStarted, 0.0f );
		Singleton<DRAVATRO_Audio.AudioManager>.Instance.Play( DRAVATRO_Audio.AudioID_Global.ui_level_up, null );

		int l_Level = 0;
		if( Singleton<DragonManager>.Instance.CurrentDragon.m_LevelUps.Count > 0 )
			l_Level = Singleton<DragonManager>.Instance.CurrentDragon.m_LevelUps[0];

		// The shown level is the pending index plus one, capped at the m_LevelXP length: with ten
		// entries, index 3 shows 4 and index 12 shows 10.
		m_LevelLabel.text = Mathf.Clamp( l_Level + 1, 0, Singleton<DragonManager>.Instance.m_LevelXP.Length ).ToString();

		string l_Title = string.Empty;

		// An index at or past the m_LevelXP length means no next level exists, so the gem reward
		// replaces the item choice.
		if( l_Level >= Singleton<DragonManager>.Instance.m_LevelXP.Length )
		{
			l_Title = Singleton<LocalizationManager>.Instance.GetString( LocID.id_Adv_Congrats );
			m_ChooseItem.SetActive( false );
			m_GetGems.SetActive( true );
			m_GemsLabel.text = Singleton<DragonManager>.Instance.m_LevelUpGems.ToString();
		}
		else
		{
			l_Title = Singleton<LocalizationManager>.Instance.GetString( LocID.id_LevelUp_Title );
			Singleton<VOManager>.Instance.Play( DRAVATRO_Audio.AudioID_Global.id_LevelReward );
			m_ChooseItem.SetActive( true );
			m_GetGems.SetActive( false );
			//trova il fashion corrsipondente al livello corrente
			m_ListItems = GetItems();

			// Slots beyond the number of matching fashions are hidden; matches beyond the number
			// of slots are not shown.
			for( int i = 0; i < m_Items.Length; ++i )
			{
				if( i < m_ListItems.Count )
				{
					m_Items[i].SetData( this, m_ListItems[i] );
				}
				else
				{
					m_Items[i].gameObject.SetActive( false );
				}
			}

			// The OK button appears only when nothing is offered, since otherwise choosing an item
			// moves things on.
			if( m_ListItems.Count == 0 )
			{
				m_BtnOk.SetActive( true );
			}
			else
			{
				m_BtnOk.SetActive( false );
			}
		}

		m_TitleLabel.text = l_Title;
		m_InstructionLabel.text = Singleton<LocalizationManager>.Instance.GetString( LocID.id_LevelUp_Instruction );
	}

	//=================================================
	protected override void Update()
	{
		base.Update();

		if( Singleton<Dragon>.Instance.InTransition() )
		{
			Close( false );
		}
	}

	//=================================================
	protected override void WindowClosed()
	{
		base.WindowClosed();

		// A close with no recorded click does nothing further; with m_PlayAnimWin false the popup
		// is added again to show the next pending level-up.
		if( m_ButtonClicked )
		{
			if( m_PlayAnimWin )
			{
				Singleton<Dragon>.Instance.FinishLevelUp();
			}
			else
			{
				Singleton<WindowManager>.Instance.AddWindow( WindowID.ID.LevelUpPopup );
			}
		}
	}

	System.Collections.Generic.List<FashionDatas.Data> GetItems()
	{
		System.Collections.Generic.List<FashionDatas.Data> l_Retval = new System.Collections.Generic.List<FashionDatas.Data>();

		if( Singleton<DragonManager>.Instance.CurrentDragon.m_LevelUps.Count == 0 )
			return l_Retval;

		int l_Level = Singleton<DragonManager>.Instance.CurrentDragon.m_LevelUps[0];

		foreach( FashionDatas.Data l_Data in Singleton<DragonManager>.Instance.FashionData.m_Fashions )
		{
			// A fashion qualifies when it belongs to the current dragon and its shop entry has the
			// pending level.
			if( l_Data.m_HasOwner 
				&& l_Data.m_Owner == Singleton<DragonManager>.Instance.CurrentDragon.m_DragonID 
				&& Singleton<DragonManager>.Instance.FashionData.GetShopInfo( l_Data.m_Type, l_Data.m_FashionPosition ).m_Level == l_Level )
			{
				l_Retval.Add( l_Data );
			}
		}

		return l_Retval;
	}

	//=================================================
	public void OnClickCollectGems()
	{
		m_PlayAnimWin = true;
		m_ButtonClicked = true;
		Singleton<Dragon>.Instance.SpawnCollectables( Collectable.Type.Gem, Singleton<DragonManager>.Instance.m_LevelUpGems );
		Singleton<DragonManager>.Instance.CompleteLevelUp();
		Close( false );
	}

	//=================================================
	public bool OnSelectItem( FashionDatas.Data i_Data )
	{
		// Only the first selection is accepted: it completes the level-up, grants the item through
		// BuyItem and saves, and the return value reports acceptance.
		if( !m_FashionChosen && !m_ButtonClicked )
		{
			m_FashionChosen = true;
			Singleton<DragonManager>.Instance.CompleteLevelUp();
			Singleton<DragonManager>.Instance.BuyItem( i_Data.m_UniqueID, true );
			Singleton<TutorialManager>.Instance.ActionCompleted( TutorialAction.ChooseItem, 0.0f );
			Singleton<SaveGameManager>.Instance.SaveAllData();
			Singleton<VOManager>.Instance.PlayGeneric( DRAVATRO_Audio.AudioID_Global.id_Surprise );
			return true;
		}

		return false;
	}

	//=================================================
	public void NewItemFXFinished()
	{
		// After the new-item effect, an empty m_LevelUps finishes the level-up; otherwise the
		// popup closes with m_PlayAnimWin false so WindowClosed reopens it.
		if( Singleton<DragonManager>.Instance.CurrentDragon.m_LevelUps.Count == 0 )
		{
			OnClick_OK();
		}
		else
		{
			WaitAndClose();
		}
	}

	//=================================================
	public void WaitAndClose()
	{
		if( !m_ButtonClicked )
		{
			m_ButtonClicked = true;
			m_PlayAnimWin = false;
			Close( false );
		}
	}

	//=================================================
	public void OnClick_OK()
	{
		if( !m_ButtonClicked )
		{
			m_ButtonClicked = true;
			m_PlayAnimWin = true;
			Close( false );
		}
	}

	//=================================================
	public void OnClick_OK_NoItem()
	{
		if( !m_ButtonClicked )
		{
			m_ButtonClicked = true;
			m_PlayAnimWin = true;
			Singleton<DragonManager>.Instance.CompleteLevelUp();
			Singleton<SaveGameManager>.Instance.SaveAllData();
			Close( false );
		}
	}

	public override bool OnBackButton()
	{

		// Besides closing, the back press removes the HUD window and returns to the selector, and
		// it reports false.
		if(!m_ButtonClicked)
	{
			m_ButtonClicked = true;
			m_PlayAnimWin = true;
			Close( false );
			Singleton<WindowManager>.Instance.RemoveWindow( WindowID.ID.HUDWindow );
			Singleton<TutorialManager>.Instance.ReturnToSelector();
		}

		return false;

	}
}
