/*
 * Shows a running adventure: its location, task text, reward orb, time left and gem cost to skip,
 * refreshed every frame. Start spawns the location backdrop and a task-specific object under the
 * popup camera, and WindowClosed destroys whatever was spawned. When the timer runs out, or a skip
 * is paid for, it opens CompletedAdventurePopup, passes the same adventure through Setup and
 * closes itself. AddImgs and RemoveImgs swap the adventure window and the popup camera.
 */
using DRAVATRO_LayerWindow;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DRAVATRO_Audio;

public class OngoingAdventurePopup : BaseAdventurePopup
{
	[Header( "Ongoing Adventure Popup" )]
	public RectTransform	m_ValidateButton;

	// Labels
	public TextMeshProUGUI	m_LocationLabel;
	public TextMeshProUGUI	m_Time;
	public TextMeshProUGUI	m_SkipGems;
	public TextMeshProUGUI	m_SkipBtnLabel;
	public TextMeshProUGUI	m_InfoLabel;

	public Image			m_IconReward;

	// Input
	public EventButton		m_BtnSkip;

	[Header( "NotEnoughtGem Anims" )]
	public Animator	m_AnimTop;
	[AnimatorParameter( "m_AnimTop" )] public string	m_TriggerTop;

	public Animator	m_AnimBottom;
	[AnimatorParameter( "m_AnimBottom" )] public string	m_TriggerBottom;

	/// <summary>
	/// Scene objects spawned and owned by this popup; at most the backdrop and the object for the
	/// adventure's type are set.
	/// </summary>
	GameObject m_BG;
	GameObject m_Collect;
	GameObject m_Explore;
	GameObject m_Meet;
	GameObject m_Rescue;

	AdventureDatas.AdventureLocationData	m_locData;

	void Start()
	{
		m_locData = Singleton<AdventureManager>.Instance.Data.GetLocationData( m_Adventure.m_Location );

		m_SkipBtnLabel.text = Singleton<LocalizationManager>.Instance.GetString( LocID.id_Adv_SkipBtn );
		m_LocationLabel.text = Singleton<LocalizationManager>.Instance.GetString( m_locData.m_LocationLoc );
		m_IconReward.sprite = Singleton<AssetRefs>.Instance.GetOrbIcon( m_Adventure.m_Data.m_XPReward, false );

		m_BG = m_locData.m_LocationAsset.Instantiate();
		m_BG.transform.SetParent( Singleton<AdventureRefs>.Instance.m_CamPopups.transform );

		// Only the case for the adventure's type spawns an object; a type not listed sets no info
		// text.
		switch( m_Adventure.m_Type )
		{
			case AdventureType.Collect		: m_InfoLabel.text = Singleton<LocalizationManager>.Instance.GetString( LocID.id_Adv_Action_Collect ) + " " + Singleton<LocalizationManager>.Instance.GetString( m_locData.m_CollectLoc );

												m_Collect = m_locData.m_CollectAsset.Instantiate();
												m_Collect.transform.SetParent( Singleton<AdventureRefs>.Instance.m_CamPopups.transform );
				break;

			case AdventureType.Explore		: m_InfoLabel.text = Singleton<LocalizationManager>.Instance.GetString( LocID.id_Adv_Action_Explore );

												m_Explore = m_locData.m_ExploreAsset.Instantiate();
												m_Explore.transform.SetParent( Singleton<AdventureRefs>.Instance.m_CamPopups.transform );
				break;

			case AdventureType.Meet			: m_InfoLabel.text = Singleton<LocalizationManager>.Instance.GetString( LocID.id_Adv_Action_Meet ) + " " + Singleton<LocalizationManager>.Instance.GetString( m_locData.m_MeetLoc );

												m_Meet = m_locData.m_MeetAsset.Instantiate();
												m_Meet.transform.SetParent( Singleton<AdventureRefs>.Instance.m_CamPopups.transform );
				break;

			case AdventureType.Rescue		: 
				// The rescue text and icon come from the dragon data found through the adventure's
				// princess id.
				DragonDatas.Data l_Data = Singleton<DragonManager>.Instance.DragonData.GetData( Singleton<AdventureManager>.Instance.GetDragonID( m_Adventure.m_Princess ) );
				m_InfoLabel.text = Singleton<LocalizationManager>.Instance.GetString( LocID.id_Adv_Action_Rescue ) + " " + l_Data.TrainerText;

				m_Rescue = l_Data.m_IconPrincessAdv.Instantiate();
				m_Rescue.transform.SetParent( Singleton<AdventureRefs>.Instance.m_CamPopups.transform );

				// These two locations use the vertical layout; every other location uses the
				// horizontal one.
				if( m_Adventure.m_Location == AdventureLocation.JurassicTrek || m_Adventure.m_Location == AdventureLocation.Faerie )
				{
					m_Rescue.GetComponent<AdventureItems>().SetVertical();
				}
				else
				{
					m_Rescue.GetComponent<AdventureItems>().SetHorizontal();
				}
				break;
		}
	}

	public void AddImgs()
	{
		Singleton<WindowManager>.Instance.GetWindow( WindowID.ID.AdventureWindow ).gameObject.SetActive( false );
		Singleton<AdventureRefs>.Instance.m_CamPopups.SetActive( true );
	}

	public void RemoveImgs()
	{
		Singleton<WindowManager>.Instance.GetWindow( WindowID.ID.AdventureWindow ).gameObject.SetActive( true );
		Singleton<AdventureRefs>.Instance.m_CamPopups.SetActive( false );
	}

	protected override void Update()
	{
		base.Update();
		m_Time.text = m_Adventure.TimeLeft();

		// The cost is read again every frame, so the label follows SkipGems as time passes.
		int l_Gems = m_Adventure.SkipGems();
		m_SkipGems.text = l_Gems.ToString();

		// The null check stops a second completed popup from being added on later frames before
		// this one has closed.
		if( m_Adventure.SecondsLeft() <= 0 && Singleton<WindowManager>.Instance.GetWindow( WindowID.ID.CompletedAdventurePopup ) == null )
		{
			Singleton<WindowManager>.Instance.AddWindow( WindowID.ID.CompletedAdventurePopup );
			Setup( Singleton<WindowManager>.Instance.GetWindow( WindowID.ID.CompletedAdventurePopup ) );
			Close( false );
		}
	}
	protected override void WindowClosed()
	{
		base.WindowClosed();

		if( m_BG != null )
			Destroy( m_BG );

		if( m_Collect != null )
			Destroy( m_Collect );

		if( m_Explore != null )
			Destroy( m_Explore );

		if( m_Meet != null )
			Destroy( m_Meet );

		if( m_Rescue != null )
			Destroy( m_Rescue );
        
        // While a completed popup is open the adventure carries on there, so the adventure
        // window's ButtonClicked is cleared only when none is.
        if( Singleton<WindowManager>.Instance.GetWindow( WindowID.ID.CompletedAdventurePopup ) == null )
        {
            var window = Singleton<WindowManager>.Instance.GetWindow( WindowID.ID.AdventureWindow );
            if( window != null )
            {
                ( window as AdventureWindow ).ButtonClicked = false;
            }
        }
    }

    public void OnClickShop()
	{
		Close( false );
		( Singleton<WindowManager>.Instance.GetWindow( WindowID.ID.AdventureWindow ) as AdventureWindow ).OnGrownUpSuccess();
	}

	public void OnClick_Close()
	{
		Close( false );
	}

	public void OnClick_Skip()
	{
		// The tutorial hears of the press whether or not the skip is affordable.
		Singleton<TutorialManager>.Instance.ActionCompleted( TutorialAction.SkipAdventurePressed, 0.0f );
		// With 30 gems and a cost of 25, 25 are removed and the adventure completes at once; with
		// 20, nothing is spent and the not-enough-gems voice line and both animations play.
		if( Singleton<DragonManager>.Instance.Gems >= m_Adventure.SkipGems() )
		{
			Singleton<DragonManager>.Instance.RemoveGems( m_Adventure.SkipGems() );
			m_Adventure.CompleteAdventure();
			Singleton<WindowManager>.Instance.AddWindow( WindowID.ID.CompletedAdventurePopup );
			Setup( Singleton<WindowManager>.Instance.GetWindow( WindowID.ID.CompletedAdventurePopup ) );
			Close( false );
		}
		else
		{
			Singleton<VOManager>.Instance.Play( AudioID_Global.id_Gems );

			m_AnimTop.SetTrigger( m_TriggerTop );
			m_AnimBottom.SetTrigger( m_TriggerBottom );
		}

	}

	/// <summary>
	/// Hands this adventure to the next popup, which is cast to BaseAdventurePopup.
	/// </summary>
	private void Setup( Window i_Popup )
	{
		( i_Popup as BaseAdventurePopup ).Setup( m_Adventure );
	}

	public override bool OnBackButton()
	{
		// During the tutorial the back key leaves the adventure screen entirely, returning to the
		// selector and removing the adventure window.
		if(Singleton<TutorialManager>.Instance.InTutorial())
		{
			Singleton<TutorialManager>.Instance.ReturnToSelector();
			Singleton<WindowManager>.Instance.RemoveWindow( WindowID.ID.AdventureWindow );
			Close( false );
		}
		else
		{
			OnClick_Close();
		}
		return true;
	}


}
