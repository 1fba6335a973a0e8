/*
 * Runs one landscaping item tile. SetupPanel stores the item data and owning window, then
 * UpdatePanel spawns the icon once and shows either the gem price or an equipped marker, based on
 * DragonManager's bought and equipped records. It also adds a "new" effect for newly unlocked
 * items. On the first update the price tag is hidden, re-shown after 0.25 s and faded in over 0.25
 * s by Update. OnClickPanel buys, equips or unequips the item and tells the window.
 */
using UnityEngine;
using DRAVATRO_Audio;
using TMPro;

public class PanelLandscaping : MonoBehaviour
{
  public Animator m_AnimatorGems;
  [AnimatorParameter( "m_AnimatorGems" )]
  public string m_TriggerAnimGems;
  public EventButton m_Button;
  public GameObject m_PrizeTag;
  public TextMeshProUGUI m_Prize;
  public Transform m_ParentIcon;
  public GameObject m_IconEquipped;
  /// <summary>
  /// When set, a click buys the item even without enough gems; the full cost is still passed to
  /// RemoveGems.
  /// </summary>
  [HideInInspector]
  public bool m_CanAlwaysBuy= false;


  [Header( "Prefabs" )]
  public GameObject m_NewFX;

  [HideInInspector]
  public LandscapingDatas.Data m_Data= null;

  private LandscapingWindow m_Window= null;
  private Transform m_Icon= null;
  private GameObject m_NewFXObj= null;
  private CanvasGroup m_PriceCanvas;
  private bool m_FirstTime = true;
  /// <summary>
  /// -1 means no fade is running; otherwise it holds the seconds left in the fade.
  /// </summary>
  private float m_Timer = -1.0f;
  private TutorialAction m_TutorialAction = TutorialAction.LandscapingBought;


  public void SetupPanel(LandscapingDatas.Data i_Data, LandscapingWindow i_Window)
  {
    m_Data= i_Data;
    m_Window= i_Window;

    gameObject.name = i_Data.m_UniqueID;
    // Fetched before UpdatePanel, whose first run sets this canvas's alpha.
    m_PriceCanvas = m_PrizeTag.GetComponent<CanvasGroup>();

    UpdatePanel();
  }

  public void UpdatePanel()
  {
    // The icon is spawned only on the first call and reused after.
    if (m_Icon == null)
    {
      GameObject obj = Instantiate( m_Data.m_Asset.Load<GameObject>() );
      obj.GetComponent<LandscapingItem>().AddInIcon(m_ParentIcon, null);
      m_Icon= obj.transform;
    }

    if (!Singleton<DragonManager>.Instance.IsItemLandscapingBought(m_Data.m_UniqueID))
    {
      m_IconEquipped.SetActive( false );
      m_PrizeTag.SetActive( true );
      m_Prize.text = m_Data.m_GemsCost.ToString();
    }
    else
    {
      m_PrizeTag.SetActive( false );
      m_Prize.text = string.Empty;

      if (Singleton<DragonManager>.Instance.IsItemLandscapingEquipped(m_Data.m_UniqueID))
      {
        m_IconEquipped.SetActive( true );
      }
      else
      {
        m_IconEquipped.SetActive( false );
      }
    }


    // Created only while none exists; it is destroyed when the bought item is later equipped.
    if ( Singleton<DragonManager>.Instance.m_NewLandscapingItems.Contains( m_Data.m_UniqueID)
        && m_NewFXObj == null )
    {
      m_NewFXObj = Instantiate( m_NewFX );
      m_NewFXObj.transform.SetParent( transform );
      m_NewFXObj.transform.localPosition= Vector3.forward * -200.0f;
      m_NewFXObj.transform.localScale= Vector3.one;
    }

    if (m_PrizeTag.activeSelf && m_FirstTime)
    {
      m_PriceCanvas.alpha = 0.0f;
      m_PrizeTag.SetActive(false);
      Invoke("ActivatePrice", 0.25f);
    }

    // Cleared on every call, so only the first UpdatePanel can delay the price tag.
    m_FirstTime = false;
  }

  private void ActivatePrice()
  {
    m_PrizeTag.SetActive(true);
    m_Timer = 0.25f;
  }

  private void Update()
  {
    if (m_Timer != -1.0f)
    {
      m_Timer -= Time.deltaTime;
      // Alpha rises as the timer falls: 0.10 s after ActivatePrice the timer is 0.15, giving 1 -
      // 0.6 = 0.4; at or below 0 it is 1.
      m_PriceCanvas.alpha = 1.0f - Mathf.Clamp01(m_Timer / 0.25f);
      if (m_Timer <= 0.0f)
      {
        m_Timer = -1.0f;
      }
    }
  }

  private bool HasGems()
  {
    // Counts an exact match as enough.
    return Singleton<DragonManager>.Instance.Gems >= m_Data.m_GemsCost;
  }

  //-----------------------------------
  public void OnClickPanel()
  {
    // Nothing happens unless this tutorial step is current. Unbought items are paid for, marked
    // bought, equipped and shown in the window; bought ones toggle between equipped and
    // unequipped.
    if ( Singleton<TutorialManager>.Instance.IsCurrentAction(m_TutorialAction) )
    {
      if ( !Singleton<DragonManager>.Instance.IsItemLandscapingBought(m_Data.m_UniqueID) )
      {
        if ( HasGems() || m_CanAlwaysBuy)
        {
          Singleton<DragonManager>.Instance.RemoveGems( m_Data.m_GemsCost );
          Singleton<DragonManager>.Instance.BuyLandscapingItem( m_Data.m_UniqueID );
          Singleton<DragonManager>.Instance.EquipLandscapingItem( m_Data );
          m_Window.BuyItem( m_Data );

          Singleton<AudioManager>.Instance.Play( AudioID_Global.ui_clic_purchase );
          
          Singleton<TutorialManager>.Instance.ActionCompleted( TutorialAction.LandscapingBought );
        }
        else
        {
          Singleton<VOManager>.Instance.Play( AudioID_Global.id_Gems );
          Singleton<AudioManager>.Instance.Play( AudioID_Global.ui_clic_lock );
          if(!HasGems())
          {
            m_AnimatorGems.SetTrigger(m_TriggerAnimGems);
            m_Window.PlayNotEnoughGems();
          }
        }
      }
      else
      {
        Singleton<AudioManager>.Instance.Play( AudioID_Global.ui_clic_item );
        
        if (Singleton<DragonManager>.Instance.IsItemLandscapingEquipped(m_Data.m_UniqueID) )
        {
          Singleton<DragonManager>.Instance.UnequipLandscapingItem( m_Data );
          m_Window.UnequipItem( m_Data );
        }
        else
        {
          Singleton<TutorialManager>.Instance.ActionCompleted( TutorialAction.LandscapingBought );
          
          Singleton<DragonManager>.Instance.EquipLandscapingItem( m_Data );
          m_Window.EquipItem( m_Data);
          if (m_NewFXObj != null) Destroy(m_NewFXObj);
        }
      }
    }
  }

}
