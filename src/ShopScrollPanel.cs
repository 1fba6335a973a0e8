/*
 * Fills and runs one shop entry. SetupPanel classifies the data by its runtime subtype and loads a
 * 2D or 3D icon. For dragons that have a gem price it offers that price beside the store price. It
 * then fills the price, discount, name and count before UpdateState picks the bought or buyable
 * look. Update grows or shrinks the item between scale 1 and 1.3 as Direction asks. Store
 * purchases go through an age gate and ShopManager, whose success event refreshes the window and
 * saves; gem purchases are settled locally.
 */
using System.Collections.Generic;
using DRAVATRO_LayerWindow;

using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ShopScrollPanel : MonoBehaviour
{
  public Image m_Icon;
  public Transform m_Icon3D;
  public TextMeshProUGUI m_CountLabel;

  public GameObject m_StateBuy;
  public GameObject m_StateIdle;

  public TextMeshProUGUI m_NameLabel;
  public TextMeshProUGUI m_PriceLabel;
  public TextMeshProUGUI m_AlternatePriceLabel;
  public TextMeshProUGUI m_BoughtLabel;
  public TextMeshProUGUI m_RebateLabel;
  public TextMeshProUGUI m_GemsPriceLabel;
  public TextMeshProUGUI m_ORLabel;
  public Transform m_Item;
  public GameObject m_Banner;
  public GameObject m_InfoButton;
  public EventButton m_BuyButton;
  public GameObject m_Choices;

  private ShopDatas.Type m_Type= ShopDatas.Type.Dragon;
  private ShopDatas.BaseData m_Data= null;
  private float m_MaxScale= 1.3f;
  private float m_CurrentScale= 1.0f;
  private float m_Direction= 0.0f;
  private float m_Speed= 1.0f;
  /// <summary>
  /// Set by SetBought and SetToBuy; both buy clicks do nothing while it is true.
  /// </summary>
  private bool m_Bought= false;
  private int m_PriceGems = 0;
  private ShopWindow m_Window= null;

  public ShopDatas.BaseData Data {get {return m_Data;}}
  public float Direction {get {return m_Direction;} set {m_Direction= value;}}

  public void SetupPanel(ShopDatas.BaseData i_Data, ShopWindow i_Window)
  {
    m_Data= i_Data;

    // Any data that is not a dragon, pack or multiple-item entry counts as Gem.
    if (m_Data is ShopDatas.DragonData)
      m_Type= ShopDatas.Type.Dragon;
    else if (m_Data is ShopDatas.PackData)
      m_Type= ShopDatas.Type.Pack;
    else if (m_Data is ShopDatas.MultipleItemData)
      m_Type= ShopDatas.Type.Multiple;
    else
      m_Type= ShopDatas.Type.Gem;

    m_Window= i_Window;

    if (m_Data.m_UseIcon)
    {
      m_Icon.sprite = i_Data.m_Icon.Load<Sprite> ();
    }
    else
    {
      GameObject obj= m_Data.m_Icon3D.Instantiate ();
      // The prefab's own scale is kept across SetParent and the panel's layer is copied; the 2D
      // image is made fully transparent rather than hidden.
      Vector3 scale= obj.transform.localScale;
      obj.transform.SetParent( m_Icon3D );
      obj.transform.localScale= scale;
      obj.transform.localPosition= Vector3.zero;
      obj.transform.localRotation= Quaternion.identity;
      obj.layer= gameObject.layer;
      m_Icon.color= new Color( 0,0,0,0 );
    }

    if (m_Type == ShopDatas.Type.Gem)
    {
      m_InfoButton.SetActive( false );
    }

    if (m_Type == ShopDatas.Type.Dragon)
    {
      m_PriceGems = ((ShopDatas.DragonData)m_Data).m_GemsPrice;
    }

    // Dragons with a nonzero gem price show the gem-or-money choice and hide the main buy button.
    // m_PriceLabel is switched to the alternate label, so the store price below lands there.
    if (!m_Bought && m_PriceGems != 0)
    {
      m_ORLabel.text = Singleton<LocalizationManager>.Instance.GetString (LocID.id_Shop_Or);
      m_Choices.SetActive (true);
      m_BuyButton.gameObject.SetActive( false );
      m_GemsPriceLabel.text = m_PriceGems.ToString();
      m_PriceLabel = m_AlternatePriceLabel;
    }

    PurchaseManager.ProductInformation productInfo= Singleton<PurchaseManager>.Instance.GetProductInformationByName( m_Data.m_ShopID, false );

    // Missing store information shows the localized unavailable text instead of a price.
    m_PriceLabel.text = ( productInfo == null ) ? Singleton<LocalizationManager>.Instance.GetString( LocID.id_Shop_Unavailable ) : productInfo.GetFormattedPrice();

    if (productInfo != null && m_Data is ShopDatas.MultipleItemData)
    {
      ShopDatas.MultipleItemData data= (ShopDatas.MultipleItemData) m_Data;
      float price= 0.0f;
      foreach (string itemID in data.m_UnlockShopIDs)
      {
        PurchaseManager.ProductInformation itemInfo= Singleton<PurchaseManager>.Instance.GetProductInformationByName( itemID, false );
        price+= (itemInfo!=null)? itemInfo.GetPrice() : 0.0f;
      }

      // Discount = 100 minus the bundle price as a percent of the summed item prices. For example,
      // bundle 6 and items 10 gives 40%. Items with no store info count as 0; with none, 0%.
      int percent= (price > 0.0f) ? 100 - Mathf.RoundToInt( (productInfo.GetPrice() / price)*100.0f ) : 0;

      m_RebateLabel.text= "<size=+20>" + percent + "%</size> " + Singleton<LocalizationManager>.Instance.GetString (LocID.id_Shop_Discount);
    }
    else
    {
      // No discount for other entries or when the bundle has no store info; the banner is hidden.
      m_RebateLabel.text= string.Empty;
      m_Banner.SetActive( false );
    }

    m_NameLabel.text= Singleton<LocalizationManager>.Instance.GetString( m_Data.m_LocID );
    if (m_Type == ShopDatas.Type.Gem)
      m_CountLabel.text= "x" + ((ShopDatas.GemData)m_Data).m_GemCount;
    else m_CountLabel.text= string.Empty;

    UpdateState();
  }

  //-------------------------------------
  void Update()
  {
    if (m_Direction != 0.0f)
    {
      // Scale moves by m_Speed times Direction per second, so at Direction 1 it goes from 1.0 to
      // the 1.3 limit in 0.3 s. Hitting either limit clamps the scale and resets Direction to 0.
      m_CurrentScale += Time.deltaTime * m_Speed * m_Direction;

      if (m_CurrentScale > m_MaxScale)
      {
        m_CurrentScale = m_MaxScale;
        m_Direction = 0.0f;
      }

      if (m_CurrentScale < 1.0f)
      {
        m_CurrentScale = 1.0f;
        m_Direction = 0.0f;
      }

      m_Item.localScale = Vector3.one * m_CurrentScale;


    }
  }

  //-----------------------------------
  public void UpdateState()
  {
    // Gem packs always stay buyable; other entries follow IsPurchased.
    if (m_Type == ShopDatas.Type.Gem)
    {
      SetToBuy();
    }
    else
    {
      if (m_Data.IsPurchased())
      {
        SetBought();
      }
      else
      {
        SetToBuy();
      }
    }
  }

  //-----------------------------------
  private void SetBought()
  {
    // Shows the idle look with the bought text, restores the buy button and hides the gem choice.
    m_Bought= true;
    m_Banner.SetActive( false );
    m_StateBuy.SetActive( false );
    m_StateIdle.SetActive( true );
    m_BuyButton.gameObject.SetActive( true );
    m_Choices.SetActive( false );
    m_BoughtLabel.text= Singleton<LocalizationManager>.Instance.GetString(LocID.id_Shop_Bought);
  }

  private void SetToBuy()
  {
    m_Bought= false;
    // Visuals change only when both state objects are assigned; the flag is always reset.
    if ( m_StateBuy != null && m_StateIdle != null )
    {
      m_StateBuy.SetActive( true );
      m_StateIdle.SetActive( false );
    }
  }

  private void BuyWithGems()
  {
    // Records the purchase through ShopManager, deducts the gem price, switches to the bought look
    // and sends an analytics event with no parameters.
    Singleton<ShopManager>.Instance.PurchaseItem( m_Data, false );
    Singleton<DragonManager>.Instance.RemoveGems( m_PriceGems );
    SetBought();
    string eventName = "economy.Deejay_Gems";
    Dictionary<string, object> parameters = new Dictionary<string, object> ();
    Upsight.recordCustomEvent( eventName, parameters );
  }

  //-----------------------------------
  public void OnClick_Buy ()
  {
    if (!m_Bought)
    {
      // CompleteBuy runs with the age gate's result.
      AgeGatePopup.LoadPopup(CompleteBuy);
    }
  }

  //-----------------------------------
  public void OnClick_BuyWithGems ()
  {
    if (!m_Bought)
    {
      // An exact gem match is enough. Otherwise a voice line plays and the shop window, looked up
      // through WindowManager, shows its not-enough-gems feedback.
      if (Singleton<DragonManager>.Instance.Gems >= m_PriceGems) {
        BuyWithGems ();
      }
      else {
        Singleton<VOManager>.Instance.Play( DRAVATRO_Audio.AudioID_Global.id_Gems ); 
        ShopWindow shopWindow= (ShopWindow) Singleton<WindowManager>.Instance.GetWindow (WindowID.ID.ShopWindow);
        shopWindow.PlayNotEnoughGems();
      }
    }
  }

  //-----------------------------------
  public void OnClick_Info()
  {
    Singleton<WindowManager>.Instance.AddWindow( WindowID.ID.PurchaseInfoPopup );
    MessagePopup msgPopup= (MessagePopup) Singleton<WindowManager>.Instance.GetWindow (WindowID.ID.PurchaseInfoPopup);

    msgPopup.m_TitleLabel.text= Singleton<LocalizationManager>.Instance.GetString(LocID.id_ClearerIAP_Title);
    string label= Singleton<LocalizationManager>.Instance.GetString (m_Data.m_ClearerIAP);

    // The per-item text is passed through TextFormat.Format before display.
    msgPopup.m_MessageLabel.text= TextFormat.Format( label );
  }

  private void CompleteBuy( bool i_Success )
  {
    // A false result does nothing.
    if (i_Success)
    {
      // Subscribes before BuyItem so a success raised during the call is still caught, once however
      // often Buy is tapped. The handler removes itself in PurchaseCallback, or in OnDestroy.
      ShopManager.OnPurchaseSuccess -= PurchaseCallback;
      ShopManager.OnPurchaseSuccess += PurchaseCallback;
      Singleton<ShopManager>.Instance.BuyItem( m_Data.m_ShopID );
    }
  }

  private void PurchaseCallback()
  {
    // Refreshes every panel in the window and saves, then unsubscribes.
    m_Window.UpdateAllPanels();

    Singleton<SaveGameManager>.Instance.SaveAllData();

    ShopManager.OnPurchaseSuccess -= PurchaseCallback;
  }

  void OnDestroy()
  {
    // Unsubscribes from the static event so it no longer calls into a destroyed panel.
    ShopManager.OnPurchaseSuccess -= PurchaseCallback;
  }
}
