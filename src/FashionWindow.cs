/*
 * Shows the dragon's fashion items one category at a time and runs the screen around them. Start
 * builds a filtered, sorted item list once with CreateList. Picking a category sets the current
 * category and plays the menu's out animation; when that ends, OnAnimOutFinish plays it back in
 * and UpdatePanels rebuilds panels for the new category. Gem and level labels mirror
 * DragonManager, and gems stay current through its change event until OnDestroy. New items get one
 * marker per category button, set up a second after Awake and removed as items are selected. Each
 * exit stores the next scene on LoadingWindow before closing.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using DRAVATRO_LayerWindow;
using static Gameflow;
using DRAVATRO_Audio;

public class FashionWindow : Window
{  
	#region attributes
	[Header("Fashion Window")]
	[FollowEnum(typeof(FashionID))]
	public EventButton[] m_Buttons;
    public RectTransform m_ValidateButton;
    public RectTransform m_ParentPanels;
    public GameObject m_PanelPrefab;
    public ScrollRect m_ItemsScrollRect;
    public ScrollRect m_CategoryScrollRect;

    [Header("Anim Item Menu")]
    public Animator m_AnimatorMenuItem;
    [AnimatorParameter("m_AnimatorMenuItem")]
    public string m_TriggerIn;
    [AnimatorParameter("m_AnimatorMenuItem")]
    public string m_TriggerOut;

	[Header("Gems")]
    public TMPro.TextMeshProUGUI m_GemsLabel;
    public Animator m_GemsAnimator;
    [AnimatorParameter("m_GemsAnimator")]
    public string m_NotEnoughGems;

    [Header("Level")]
    public TMPro.TextMeshProUGUI m_LevelLabel;
    public Image m_LevelProgression;
    public Animator m_LevelAnimator;
    [AnimatorParameter("m_LevelAnimator")]
    public string m_LevelToLow;

    [Header("Prefabs")]
    public GameObject m_NewFX;

    /// <summary>
    /// Holds the enum's zero value until a category button is clicked, so the first list built in
    /// Start shows that category.
    /// </summary>
    private FashionID m_CurrentCat;
    /// <summary>
    /// Panels on screen, only those for m_CurrentCat; replaced on each category change.
    /// </summary>
    private List<PanelFashionItem> m_Panels;
    /// <summary>
    /// Every item the current dragon may see across all categories, filled and sorted once by
    /// CreateList; panels are picked from it by category.
    /// </summary>
    private List<FashionDatas.Data> m_FashionDatas = new List<FashionDatas.Data>();
    /// <summary>
    /// Per category, the IDs of new items not yet selected. Both arrays are indexed by a category
    /// cast to int, so category values must lie in 0–6.
    /// </summary>
    private List<string>[] m_NewFXsCount = new List<string>[7];
    /// <summary>
    /// Marker object on each category button, or null once that category has no new items left.
    /// </summary>
    private GameObject[] m_NewFXsObjs = new GameObject[7];
	#endregion

	#region methods base

    public FashionID CurrentCategory
    {
        get { return m_CurrentCat; }
    }

	// Use this for initialization
	protected override void Awake()
	{
	    base.Awake();

        // Labels are filled right away, before subscribing, so they show current values even if no
        // change event fires.
        UpdateGems(DragonManager.Instance.Gems);
        UpdateXP(DragonManager.Instance.CurrentDragon.CurrentLevel, DragonManager.Instance.CurrentPercXP);
        DragonManager.Instance.m_OnGemsChange += UpdateGems;

        for (int i = 0; i < 7; i++)
        {
            m_NewFXsCount[i] = new List<string>();
            m_NewFXsObjs[i] = null;
        }
        
        // Called by name after one second, by which point Start has built the panels; SetupNewFXs
        // then also calls OnAnimInFinish.
        Invoke("SetupNewFXs", 1f);
    }

    private void Start()
    {
        m_CategoryScrollRect.verticalNormalizedPosition = 1f;
        CreateList();
    }

    private void OnDestroy()
    {
        // Guarded with Exists so destruction after the manager is gone skips this; clearing
        // m_NewFashionItems stops the same items being marked new the next time the window opens.
        if (DragonManager.Exists())
        {
            DragonManager.Instance.m_OnGemsChange -= UpdateGems;
            DragonManager.Instance.m_NewFashionItems.Clear();
        }
    }

    public override bool OnBackButton()
    {
        // The back button validates like the accept button and leaves the screen.
        OnClick_Accept();
        return true;
    }

    /// <summary>
    /// Items of one category share a single marker. For example, two new Neck items create one
    /// marker and a count of two, so the marker stays until both are selected.
    /// </summary>
    private void SetupNewFXs()
    {
        foreach (string l_ID in DragonManager.Instance.m_NewFashionItems)
        {
            FashionDatas.Data l_Data = DragonManager.Instance.FashionData.GetData(l_ID);

            if (m_NewFXsObjs[(int)l_Data.m_Type] == null)
            {
                GameObject l_Obj = GameObject.Instantiate(m_NewFX);
                l_Obj.transform.SetParent(m_Buttons[(int)l_Data.m_Type].transform);
                l_Obj.transform.localPosition = Vector3.zero;
                l_Obj.transform.localScale = Vector3.one;

                m_NewFXsObjs[(int)l_Data.m_Type] = l_Obj;
            }

            m_NewFXsCount[(int)l_Data.m_Type].Add(l_ID);
        }

        OnAnimInFinish();
    }

    /// <summary>
    /// Removes one occurrence of the item's ID and destroys the marker when the count reaches zero;
    /// an item that was not new leaves the count unchanged.
    /// </summary>
    public void ItemFromCategorySelected(FashionDatas.Data i_Data)
    {
        int l_Index = (int)i_Data.m_Type;

        if (m_NewFXsObjs[l_Index] != null)
        {
            m_NewFXsCount[l_Index].Remove(i_Data.m_UniqueID);

            if (m_NewFXsCount[l_Index].Count <= 0)
            {
                Destroy(m_NewFXsObjs[l_Index]);
                m_NewFXsObjs[l_Index] = null;
            }
        }
    }
    #endregion

    #region methods update panel
    public void UpdateXP(int i_Level, float i_CurrentXP)
    {
        // Level arrives zero-based, so level 0 shows as "1"; the XP value is used directly as a
        // 0–1 fill fraction.
        m_LevelLabel.text = (i_Level + 1).ToString();
        m_LevelProgression.fillAmount = i_CurrentXP;
    }

    public void UpdateGems(int i_Gems)
    {
        m_GemsLabel.text = i_Gems.ToString();
    }
    public void PlayNotEnoughGems()
    {
        m_GemsAnimator.SetTrigger(m_NotEnoughGems);
    }

    public void PlayToLowLevel()
    {
        m_LevelAnimator.SetTrigger(m_LevelToLow);
    }
    #endregion

    #region methods fashion panels
    /// <summary>
    /// Appends to m_FashionDatas without clearing it. An item is kept when its owner dragon is
    /// unlocked or it has no owner, it is not hidden, and it is in an active pack, owned by the
    /// current dragon, bought for another dragon, or ownerless with no pack.
    /// </summary>
    public void CreateList()
    {
        m_Panels = new List<PanelFashionItem>();
        foreach (FashionDatas.Data l_Data in DragonManager.Instance.FashionData.m_Fashions)
        {
            if (DragonManager.Instance.IsDragonUnlocked(l_Data.m_Owner) || !l_Data.m_HasOwner)
            {
                if (!l_Data.m_HiddenFashion)
                {
                    bool l_HasPack = !l_Data.m_HasOwner && DragonManager.Instance.PackActive(l_Data.m_Pack.ToString());

                    if (l_HasPack || l_Data.m_Owner == DragonManager.Instance.CurrentDragon.m_DragonID || ((l_Data.m_Owner != DragonManager.Instance.CurrentDragon.m_DragonID && DragonManager.Instance.IsItemBought(l_Data.m_UniqueID)) || (!l_Data.m_HasOwner && l_Data.m_Pack == FashionPack.None)))
                    {
                        m_FashionDatas.Add(l_Data);

                        // Free items and ownerless pack items are passed to BuyItem as they are
                        // listed, so the player never pays for them.
                        if (DragonManager.Instance.FashionData.GetShopInfo(l_Data.m_Type, l_Data.m_FashionPosition).m_Price == 0 || (!l_Data.m_HasOwner && l_Data.m_Pack != FashionPack.None))
                        {
                            DragonManager.Instance.BuyItem(l_Data.m_UniqueID, false);
                        }
                    }
                }
            }
        }

        // The sort must finish before panels are built, since UpdatePanels creates them in list
        // order.
        m_FashionDatas.Sort(this.SortPanels);
        SetupWindow();
        UpdatePanels();
    }

    public void UpdatePanels()
    {
        // Old panels are destroyed, and the scroll is stopped and reset to the top, so the new
        // category starts at its first item.
        foreach (PanelFashionItem l_Panel in m_Panels)
        {
            Destroy(l_Panel.gameObject);
        }

        m_ItemsScrollRect.StopMovement();
        m_ItemsScrollRect.verticalNormalizedPosition = 1f;

        m_Panels = new List<PanelFashionItem>();
        for (int i = 0; i < m_FashionDatas.Count; i++)
        {
            if (m_FashionDatas[i].m_Type == m_CurrentCat)
            {
                GameObject l_PanelObj = GameObject.Instantiate(m_PanelPrefab);
                RectTransform l_PanelRT = l_PanelObj.GetComponent<RectTransform>();
                l_PanelRT.SetParent(m_ParentPanels);
                l_PanelRT.localScale = Vector3.one;
                l_PanelRT.localPosition = Vector3.zero;
                // The sibling index is the position in the whole sorted list, not within the
                // category; panels are added in ascending i, so they still appear in sorted order.
                l_PanelRT.SetSiblingIndex(i);

                PanelFashionItem l_FP = l_PanelObj.GetComponent<PanelFashionItem>();
                l_FP.SetupPanel(m_FashionDatas[i], this);
                m_Panels.Add(l_FP);
            }
        }

        // Frees assets left unreferenced by the panels destroyed above.
        Resources.UnloadUnusedAssets();
	}

    public void UpdateAllPanels()
    {
        foreach (PanelFashionItem l_Panel in m_Panels)
        {
            l_Panel.UpdatePanel();
        }
    }

    /// <summary>
    /// Compares each panel's data with ==; returns null when the item is not among the current
    /// category's panels.
    /// </summary>
    public PanelFashionItem GetPanel(FashionDatas.Data i_Data)
    {
        foreach (PanelFashionItem l_Panel in m_Panels)
        {
            if (l_Panel.m_Data == i_Data)
            {
                return l_Panel;
            }
        }

        return null;
    }

    /// <summary>
    /// Comparison for List.Sort that starts from ascending shop level. Later steps overwrite
    /// earlier ones, so the pack rules win over the level and owner rules.
    /// </summary>
    private int SortPanels(FashionDatas.Data i_Data1, FashionDatas.Data i_Data2)
    {
        int l_SortOrder = DragonManager.Instance.FashionData.GetShopInfo(i_Data1.m_Type, i_Data1.m_FashionPosition).m_Level.CompareTo(DragonManager.Instance.FashionData.GetShopInfo(i_Data2.m_Type, i_Data2.m_FashionPosition).m_Level);

        // On equal levels, when at least one item belongs to another dragon, items are grouped by
        // owner, in reverse owner order for tails. For example, two level 3 Head items whose owner
        // values are 1 and 2 give -1, so owner 1 comes first.
        if (l_SortOrder == 0 && (i_Data1.m_Owner != DragonManager.Instance.CurrentDragon.m_DragonID || i_Data2.m_Owner != DragonManager.Instance.CurrentDragon.m_DragonID))
        {
            if (i_Data1.m_Type != FashionID.Tail)
            {
                l_SortOrder = i_Data1.m_Owner.CompareTo(i_Data2.m_Owner);
            }
            else
            {
                l_SortOrder = i_Data2.m_Owner.CompareTo(i_Data1.m_Owner);
            }
        }

        // Ownerless items come before owned ones, and two ownerless items follow their pack's
        // position in m_OrderList; a pack missing from that list gets IndexOf -1 and sorts before
        // listed packs.
        if (!i_Data1.m_HasOwner && !i_Data2.m_HasOwner)
        {
            l_SortOrder = DragonManager.Instance.m_OrderList.IndexOf(i_Data1.m_Pack).CompareTo(DragonManager.Instance.m_OrderList.IndexOf(i_Data2.m_Pack));
        }
        else if (!i_Data1.m_HasOwner)
        {
            l_SortOrder = -1;
        }
        else if (!i_Data2.m_HasOwner)
        {
            l_SortOrder = 1;
        }

        // Ownerless items with no pack go last. Two such items compare equal.
        if (!i_Data1.m_HasOwner && i_Data1.m_Pack == FashionPack.None)
        {
            l_SortOrder = 1;
        }

        // Example: if A is ownerless with no pack and B is owned, A's rule gives 1 and this branch
        // is skipped, so A goes after B; with the items swapped, this branch gives -1.
        if (!i_Data2.m_HasOwner && i_Data2.m_Pack == FashionPack.None)
        {
            l_SortOrder = (!i_Data1.m_HasOwner && i_Data1.m_Pack == FashionPack.None) ? 0 : -1;
        }

        return l_SortOrder;
    }

    private void SetupWindow()
    {
        // Buttons follow FashionID order, so index i matches a category's int value. The current
        // category's button is disabled so it can't be picked again, and null slots are skipped.
        for (int i = 0; i < m_Buttons.Length; i++)
        {
            if (m_Buttons[i] != null)
            {
                m_Buttons[i].disabled = ((int)m_CurrentCat == i);
            }
        }
    }
    #endregion

    #region methods callbacks

    /// <summary>
    /// Head and Auras change category without reporting the tutorial's category press, unlike the
    /// other category buttons.
    /// </summary>
    public void OnClick_Head()
    {
        m_CurrentCat = FashionID.Head;
        StartAnimOut();
    }

    public void OnClick_Auras()
    {
        m_CurrentCat = FashionID.Auras;
        StartAnimOut();
    }

    public void OnClick_Feet()
    {
        TutorialManager.Instance.ActionCompleted(TutorialAction.CategoryPressed);
        m_CurrentCat = FashionID.Feet;
        StartAnimOut();
    }

    public void OnClick_Neck()
    {
        TutorialManager.Instance.ActionCompleted(TutorialAction.CategoryPressed);
        m_CurrentCat = FashionID.Neck;
        StartAnimOut();
    }

    public void OnClick_Tail()
    {
        TutorialManager.Instance.ActionCompleted(TutorialAction.CategoryPressed);
        m_CurrentCat = FashionID.Tail;
        StartAnimOut();
    }

    public void OnClick_Tattoos()
    {
        TutorialManager.Instance.ActionCompleted(TutorialAction.CategoryPressed);
        m_CurrentCat = FashionID.Tattoos;
        StartAnimOut();
    }

    public void OnClick_Wings()
    {
        TutorialManager.Instance.ActionCompleted(TutorialAction.CategoryPressed);
        m_CurrentCat = FashionID.Wings;
        StartAnimOut();
    }

    /// <summary>
    /// Only starts the out animation; the panel list is rebuilt later in the OnAnimOutFinish
    /// callback.
    /// </summary>
    private void StartAnimOut()
    {
        AudioManager.Instance.Play(AudioID_Global.ui_poppup_out);
        m_AnimatorMenuItem.SetTrigger(m_TriggerOut);

        // Runs now so the new category's button is already disabled while the old panels animate
        // out.
        SetupWindow();

        foreach (PanelFashionItem l_Panel in m_Panels)
        {
            l_Panel.AnimOutStarted();
        }
    }

    public void OnClickShop()
    {
        GoToShop();
    }

    public void GoToShop()
    {
        // The flag is true when the equipped items differ from the LastEquipItems snapshot.
        RequestManager.Instance.ActivityFinished(RequestManager.RequestType.Fashion, !FashionRefs.Instance.IsTheSame(DragonManager.Instance.CurrentDragon.m_EquippedItems, FashionRefs.Instance.LastEquipItems));
        TutorialManager.Instance.ActionCompleted(TutorialAction.ValidatePressed);

        // The shop is told to return to the fashion state and open on gems; AddWindowBefore is set
        // only on this exit.
        LoadingWindow.m_NextState = GameState.Shop;
        LoadingWindow.m_NextWindow = WindowID.ID.ShopWindow;
        LoadingWindow.m_NextScene = SceneID.ID.Shop;
        LoadingWindow.m_AddWindowBefore = true;
        ShopWindow.m_LastState = GameState.Fashion;
        ShopWindow.m_CategoryToShow = ShopWindow.ShopCategory.Gems;
        Close(false);
    }

    public void OnClick_Accept()
    {
        RequestManager.Instance.ActivityFinished(RequestManager.RequestType.Fashion, !FashionRefs.Instance.IsTheSame(DragonManager.Instance.CurrentDragon.m_EquippedItems, FashionRefs.Instance.LastEquipItems));
        TutorialManager.Instance.ActionCompleted(TutorialAction.ValidatePressed);

        // Returns to the nurture state with the HUD in the gameplay scene; these statics must be
        // set before Close, since closing leads to the transition window.
        LoadingWindow.m_NextState = GameState.Nurture;
        LoadingWindow.m_NextWindow = WindowID.ID.HUDWindow;
        LoadingWindow.m_NextScene = SceneID.ID.Gameplay;
        Close(false);
    }

    protected override void WindowClosed()
    {
        base.WindowClosed();

        // Both exits close with Close(false) and end here, so the transition window is added after
        // their LoadingWindow targets are set.
        WindowManager.Instance.AddWindow(WindowID.ID.TransitionWindow);
    }

    //Animation callbacks
    public void OnAnimInFinish()
    {
        foreach (PanelFashionItem l_Panel in m_Panels)
        {
            l_Panel.AnimInFinished();
        }
    }

    public void OnAnimInStarted()
    {
        AudioManager.Instance.Play(AudioID_Global.ui_poppup_in);
    }

    public void OnAnimOutFinish()
    {
        // Plays the menu back in, then rebuilds panels for the category chosen before the out
        // animation.
        m_AnimatorMenuItem.SetTrigger(m_TriggerIn);
        UpdatePanels();
    }
    #endregion
}
