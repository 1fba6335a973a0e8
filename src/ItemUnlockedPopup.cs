/*
 * Shows a popup for a daily-reward item and grants that item when the player accepts. LoadPopup
 * stores a static loaded callback and asks the window manager to add this window, and Start runs
 * that callback once and then clears it. Awake hides the HUD and fills the icon and text from the
 * fashion or landscaping data, chosen by the current daily-reward cell. Accepting closes the
 * window, grants the stored item through DragonManager and collects the reward; WindowClosed shows
 * the HUD again.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemUnlockedPopup : DRAVATRO_LayerWindow.Window
{
    // Header
    [Header("Item Unlocked Popup")]

    // Labels
    public TMPro.TextMeshProUGUI m_TitleLabel = null;                                                          // Title Label
    public TMPro.TextMeshProUGUI m_MessageLabel = null;                                                          // Message Label
    public GameObject m_Button = null;
    public GameObject m_Icon = null;

    public enum ItemType
    {
        Fashion,
        Landscaping
    }

    public delegate void LoadedCallback(ItemUnlockedPopup ao_Popup);                                            // Loaded callback
    public delegate void m_CallbackEnd();                                                                       // ended callback
    /// <summary>
    /// Run from OnDestroy; OnClick_Accept replaces it with callback_Accept.
    /// </summary>
    public m_CallbackEnd callbackEnd = null;                                                                    // popup ended callback
    public m_CallbackEnd callback_Accept = null;                                                                // accepted callback

    /// <summary>
    /// Static, so it is shared by all instances; while it is non-null, a load is pending and
    /// LoadPopup refuses another.
    /// </summary>
    private static LoadedCallback m_LoadedCallback = null;

    /// <summary>
    /// new ItemType() is the first member, Fashion, until Awake sets it.
    /// </summary>
    private ItemType m_Type = new ItemType();
    /// <summary>
    /// Holds a FashionDatas.Data or a LandscapingDatas.Data, matching m_Type, and ActivateItem
    /// casts it back by that type.
    /// </summary>
    private object m_Item = null;

    // -----------------------------------------------
    // Name	:	Awake
    // Desc	:	Called before Start
    // -----------------------------------------------
    protected override void Awake()
    {
        base.Awake();

        if (Singleton<DRAVATRO_LayerWindow.WindowManager>.Instance.GetWindow(DRAVATRO_LayerWindow.WindowID.ID.HUDWindow) != null)
        {
            (Singleton<DRAVATRO_LayerWindow.WindowManager>.Instance.GetWindow(DRAVATRO_LayerWindow.WindowID.ID.HUDWindow) as HUDWindow).Activate(false);
        }

        // Only cell index 4 gives a fashion item; any other index, such as 0 or 6, gives
        // landscaping.
        if(Singleton<DailyRewardManager>.Instance.GetCurrentCellIndex() == 4)
        {
            m_Type = ItemType.Fashion;
            LoadFashion();
        }
        else
        {
            m_Type = ItemType.Landscaping;
            LoadLandscaping();
        }
    }
    
    // -----------------------------------------------
    // Name	:	Start
    // Desc	:	Called after Awake
    // -----------------------------------------------
    void Start()
    {
        if (m_LoadedCallback != null)
        {
            m_LoadedCallback(this);
            // Cleared after the call so that a later LoadPopup can succeed.
            m_LoadedCallback = null;
        }

    }

	// -----------------------------------------------
	// Name	:	OnDestroy
	// -----------------------------------------------
	void OnDestroy()
    {
        if(callbackEnd != null)
        {
            callbackEnd();
        }
    }

    public void OnClick_Accept()
    {
        // The end callback set before is dropped, so OnDestroy runs the accept callback instead,
        // or nothing if callback_Accept is null.
        callbackEnd = callback_Accept;
        Close(false);
        ActivateItem();

        // Runs after the item is granted by ActivateItem.
        Singleton<DailyRewardManager>.Instance.CollectReward();
    }

    public void LoadFashion()
    {
        // Each DailyReward entry creates an icon object, and m_Item keeps the last match; with no
        // match, m_Item stays null.
        foreach(var l_Data in Singleton<DragonManager>.Instance.FashionData.m_Fashions)
        {
            if(l_Data.m_Pack == FashionPack.DailyReward)
            {
                m_Item = l_Data;
                var l_Go = l_Data.m_Asset.Instantiate();
                l_Go.GetComponent<GameItem>().AddInIcon(m_Icon.transform, l_Data);
                // Scaled up after being parented to the icon, here by 200 on every axis.
                l_Go.transform.localScale = new Vector3(200, 200, 200);
            }
        }

        m_TitleLabel.text = Singleton<LocalizationManager>.Instance.GetString(LocID.id_NewDaily_ItemReward_Title);
        m_MessageLabel.text = Singleton<LocalizationManager>.Instance.GetString(LocID.id_NewDaily_ItemReward_Text);
    }

    public void LoadLandscaping()
    {
        foreach (var l_Data in Singleton<DragonManager>.Instance.LandscapingData.m_Landscapings)
        {
            // Landscaping entries use the same FashionPack.DailyReward value as fashion entries.
            if (l_Data.m_Pack == FashionPack.DailyReward)
            {
                m_Item = l_Data;
                var l_Go = l_Data.m_Asset.Instantiate();
                l_Go.GetComponent<LandscapingItem>().AddInIcon(m_Icon.transform, null);
                // The icon is moved to the instance's position instead of the instance being
                // placed on the icon.
                m_Icon.transform.position = l_Go.transform.position;
                l_Go.transform.localScale = new Vector3(90, 90, 90);
            }
        }

        m_TitleLabel.text = Singleton<LocalizationManager>.Instance.GetString(LocID.id_NewDaily_DecorationReward_Title);
        m_MessageLabel.text = Singleton<LocalizationManager>.Instance.GetString(LocID.id_NewDaily_DecorationReward_Text);
    }

    void ActivateItem()
    {
        if(m_Type == ItemType.Fashion)
        {
            // m_Type was set together with m_Item in Awake, so this cast follows the same branch.
            FashionDatas.Data l_Data = (FashionDatas.Data)m_Item;
            // Passes true as an extra argument, which the landscaping call below has no
            // counterpart for.
            Singleton<DragonManager>.Instance.BuyItem(l_Data.m_UniqueID, true);
        }
        else if(m_Type == ItemType.Landscaping)
        {
            LandscapingDatas.Data l_Data = (LandscapingDatas.Data)m_Item;
            Singleton<DragonManager>.Instance.BuyLandscapingItem(l_Data.m_UniqueID);
        }
    }

    // -----------------------------------------------
    // Name	:	LoadPopup
    // -----------------------------------------------
    public static bool LoadPopup(LoadedCallback ao_Callback)
    {
        // Fails while an earlier load has not reached Start, or once the window manager is
        // destroyed.
        if (m_LoadedCallback == null && !Singleton<DRAVATRO_LayerWindow.WindowManager>.IsDestroyed())
        {
            m_LoadedCallback = ao_Callback;

            // The manager creates the window; its Awake and Start then load the item and fire the
            // stored callback.
            Singleton<DRAVATRO_LayerWindow.WindowManager>.Instance.AddWindow(DRAVATRO_LayerWindow.WindowID.ID.ItemUnlockedPopup, null);

            return true;
        }

        return false;
    }

    protected override void WindowClosed()
    {
        base.WindowClosed();

        if (Singleton<DRAVATRO_LayerWindow.WindowManager>.Instance.GetWindow(DRAVATRO_LayerWindow.WindowID.ID.HUDWindow) != null)
        {
            (Singleton<DRAVATRO_LayerWindow.WindowManager>.Instance.GetWindow(DRAVATRO_LayerWindow.WindowID.ID.HUDWindow) as HUDWindow).Activate(true);

            // Only played when a HUD window exists.
            HUDWindow.Instance.ActivateNewItemFX();
        }
    }
}
