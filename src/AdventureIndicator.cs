/*
 * Drives one adventure location marker on a map: name tag, timer, state icons, particle effects
 * and a dragon model for the Adventure passed to Setup. ManualUpdate is called repeatedly; it
 * refreshes the countdown while the adventure is ongoing. Only when the state or the
 * completion-popup flag has changed since the last call does it rebuild the visuals through
 * UpdateState and attach or remove the dragon. Taps arrive through FingerInput and open the popup
 * that matches the current state.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DRAVATRO_LayerWindow;

public class AdventureIndicator : MonoBehaviour
{
  public AdventureLocation m_Location ;
  public Transform m_ParentDragon;
  public TextMeshProUGUI m_Timer;
  public TextMeshProUGUI m_LocationName;
  public GameObject m_LocationTagObj;
  public GameObject m_iconTime;
  public GameObject m_iconGift;
  public GameObject m_iconArrow;
  public GameObject m_fxLocation;
  public GameObject m_fxParticulesLocation1;
  public GameObject m_fxParticulesLocation2;
  public GameObject m_fxParticulesLocation3;
  public Image m_LocationTag;
  public Sprite m_LocationTag_OFF;
  public Sprite m_LocationTag_ON;
  public FingerInput m_FingerInput;

  /// <summary>
  /// Taps open a popup only while TutorialManager reports this step as the current action.
  /// </summary>
  [HideInInspector]
  public TutorialAction m_TutorialAction = TutorialAction.None;

  /// <summary>
  /// Values seen by the last ManualUpdate refresh, compared against the adventure to detect a
  /// change.
  /// </summary>
  private bool m_PreviousPopupOpen;
  private Adventure m_Adventure= null;
  private AdventureDragon m_Dragon= null;
  private AdventureWindow m_Window = null;
  private Adventure.State m_PreviousState = Adventure.State.None;

  public Adventure CurrentAdventure { get { return m_Adventure; } }

  void Awake()
  {
    // m_Adventure is still null here, so this hides the tag, gift and arrow and clears the timer.
    UpdateState();
    m_FingerInput.Tap_Evt = OnClick;
  }

  private void Start()
  {
    // OnClick reads ButtonClicked on this window, so taps rely on this lookup.
    m_Window = Singleton<WindowManager>.Instance.GetWindow(DRAVATRO_LayerWindow.WindowID.ID.AdventureWindow) as AdventureWindow;
  }

  //-------------------------------
  public void Setup( Adventure i_Data )
  {
    // Runs before the new adventure is stored, so it acts on the previous one: with none the
    // effect root is hidden, otherwise the particles go off.
    ShowHideFx( false );
    m_Adventure= i_Data;
    UpdateState();
  }

  //-------------------------------
  public void ShowHideFx( bool i_Show )
  {
    // With no adventure the effect root is hidden whatever i_Show is. With one, all three particle
    // objects must be assigned; then the root is shown and each particle object follows i_Show.
    if ( !Equals( this, null ) && m_fxLocation != null )
    {
      if ( m_Adventure == null )
      {
        m_fxLocation.SetActive( false );
      }
      else if ( m_fxParticulesLocation1 != null && m_fxParticulesLocation2 != null && m_fxParticulesLocation3 != null )
      {
        m_fxLocation.SetActive( true );

        if (i_Show)
        {
          m_fxParticulesLocation1.SetActive( true );
          m_fxParticulesLocation2.SetActive( true );
          if (m_fxParticulesLocation3 != null ) m_fxParticulesLocation3.SetActive( true );
        }
        else
        {
          m_fxParticulesLocation1.SetActive( false );
          m_fxParticulesLocation2.SetActive( false );
          if (m_fxParticulesLocation3 != null ) m_fxParticulesLocation3.SetActive( false );
        }
      }
    }
  }

  //-------------------------------
  public void UpdateState()
  {
    if (m_Adventure == null)
    {
      m_LocationTagObj.SetActive( false );
      m_iconGift.SetActive( false );
      m_iconArrow.SetActive( false );
      m_Timer.text = string.Empty;
    }
    else
    {
      // Uses the enum value plus one, so a value of 0 reads "id_Adv_Location1_Name".
      m_LocationName.text= Singleton<LocalizationManager>.Instance.GetString( "id_Adv_Location" + (((int)m_Location)+1) + "_Name" );

      switch (m_Adventure.m_State)
      {
        case Adventure.State.Available:
        {
          m_LocationTagObj.SetActive( true );
          m_LocationTag.sprite= m_LocationTag_OFF;

          m_Timer.text= string.Empty;
          m_iconTime.SetActive( false );
          m_iconGift.SetActive( false );
          m_iconArrow.SetActive( true );
        }
        break;

        case Adventure.State.Ongoing:
        {
          m_LocationTagObj.SetActive( true );
          m_LocationTag.sprite= m_LocationTag_OFF;
          m_LocationName.text = string.Empty;

          m_iconTime.SetActive( true );
          m_iconGift.SetActive( false );
          m_iconArrow.SetActive( false );
        }
        break;

        case Adventure.State.Completed:
        {
          m_LocationTagObj.SetActive( true );
          m_LocationTag.sprite= m_LocationTag_ON;

          m_Timer.text= string.Empty;
          m_iconTime.SetActive( false );
          m_iconArrow.SetActive( false );
          // The gift icon and its sound appear only while the completion popup is closed;
          // ManualUpdate calls this only on a change, so the sound does not repeat every frame.
          if ( m_Adventure.m_CompletePopupOpen ) m_iconGift.SetActive( false );
          else
          {
            DRAVATRO_Audio.AudioManager.Instance.Play(DRAVATRO_Audio.AudioID_Global.ui_mg_gift);
            m_iconGift.SetActive( true );
          }
        }
        break;
      }
    }
  }

  //-------------------------------
  public void ManualUpdate()
  {
    if ( m_Adventure != null && m_Adventure.m_State == Adventure.State.Ongoing )
    {
      m_Timer.text= m_Adventure.TimeLeft();
    }

    // Refreshes when the state changed, when the adventure was dropped but the last seen state
    // isn't None, or when the popup flag flipped.
    if ( ( m_Adventure != null && m_PreviousState != m_Adventure.m_State ) || ( m_Adventure == null && m_PreviousState != Adventure.State.None ) || ( m_Adventure != null && m_PreviousPopupOpen != m_Adventure.m_CompletePopupOpen ) )
    {
      UpdateState();

      if ( m_Adventure != null )
      {
        m_PreviousPopupOpen = m_Adventure.m_CompletePopupOpen;
      }

      if ( m_Adventure != null )
      {
        switch (m_Adventure.m_State)
        {
          case Adventure.State.Ongoing:
          {
            if (m_Dragon == null)
            {
              // The player's current dragon is reused from the scene; any other dragon gets a
              // spawned copy of its adventure prefab, which the Completed case later destroys.
              if ( m_Adventure.m_Dragon == Singleton<DragonManager>.Instance.CurrentDragon.m_DragonID )
              {
                m_Dragon= Singleton<Dragon>.Instance.GetComponent<AdventureDragon> ();
              }
              else
              {
                GameObject obj= Singleton<DragonManager>.Instance.DragonData.GetData(m_Adventure.m_Dragon).m_PrefabAdventure.Instantiate();
                m_Dragon= obj.GetComponent<AdventureDragon>();
              }
              m_Dragon.AddOverIndicator( m_ParentDragon, m_Adventure.m_Dragon );
            }
          }
          break;

          case Adventure.State.Completed:
          {
            if (m_Dragon != null)
            {
              if ( m_Adventure.m_Dragon != Singleton<DragonManager>.Instance.CurrentDragon.m_DragonID )
              {
                GameObject.Destroy( m_Dragon.gameObject );
              }
              else
              {
                m_Dragon.RemoveFromIndicator();
              }
              m_Dragon= null;
            }
          }
          break;

          // m_PreviousState keeps the old state here, so the next call sees a null adventure with
          // a non-None state, hides the marker through UpdateState and resets it to None.
          case Adventure.State.None:
            m_Adventure= null;
          break;
        }

        if ( m_Adventure != null )
        {
          m_PreviousState = m_Adventure.m_State;
        }
      }
      else
      {
        m_PreviousState = Adventure.State.None;
      }
    }
  }

  /// <summary>
  /// Expects a BaseAdventurePopup and passes the adventure with a null second argument.
  /// </summary>
  private void Setup(DRAVATRO_LayerWindow.Window i_Popup)
  {
    (i_Popup as BaseAdventurePopup).Setup(m_Adventure, null);
  }

  private void OnClick(UnityEngine.EventSystems.PointerEventData data)
  {
    // Outside the tutorial the first tap sets ButtonClicked on the AdventureWindow, so later taps
    // are ignored while it stays set.
    if (m_Adventure != null && !m_Window.ButtonClicked)
    {
      if(!Singleton<TutorialManager>.Instance.InTutorial())
      {
        m_Window.ButtonClicked = true;
      }

      Singleton<DRAVATRO_Audio.AudioManager>.Instance.Play(DRAVATRO_Audio.AudioID_Global.ui_clic);

      // The click sound plays even when the tutorial blocks the popup. Each case adds the window
      // before fetching it to pass the adventure on; Completed reports no tutorial step.
      if (Singleton<TutorialManager>.Instance.IsCurrentAction(m_TutorialAction))
      {
        switch (m_Adventure.m_State)
        {
          case Adventure.State.Ongoing:
            Singleton<TutorialManager>.Instance.ActionCompleted(TutorialAction.OngoingAdventurePressed);

            Singleton<WindowManager>.Instance.AddWindow(DRAVATRO_LayerWindow.WindowID.ID.OngoingAdventurePopup);
            Setup(Singleton<WindowManager>.Instance.GetWindow(DRAVATRO_LayerWindow.WindowID.ID.OngoingAdventurePopup));
            break;

          case Adventure.State.Completed:
            Singleton<WindowManager>.Instance.AddWindow(DRAVATRO_LayerWindow.WindowID.ID.CompletedAdventurePopup);
            Setup(Singleton<WindowManager>.Instance.GetWindow(DRAVATRO_LayerWindow.WindowID.ID.CompletedAdventurePopup));
            break;

          case Adventure.State.Available:
            Singleton<TutorialManager>.Instance.ActionCompleted(TutorialAction.FirstAdventurePressed);

            Singleton<WindowManager>.Instance.AddWindow(DRAVATRO_LayerWindow.WindowID.ID.AvailableAdventurePopup);
            Setup(Singleton<WindowManager>.Instance.GetWindow(DRAVATRO_LayerWindow.WindowID.ID.AvailableAdventurePopup));
            break;
        }
      }
    }
  }
}
