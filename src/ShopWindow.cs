using System.Collections.Generic;
using UnityEngine;
using TMPro;
using DRAVATRO_LayerWindow;

/// <summary>
/// The shop: one tab per category, one ShopScrollPanel per entry of that category's order list.
/// Closing goes back to the state the shop was opened from.
/// </summary>
public class ShopWindow : Window
{
	public enum ShopCategory
	{
		Dragons,
		Items,
		Gems
	}

	/// <summary>
	/// Set by whoever opens the shop, before the transition.
	/// </summary>
	public static Gameflow.GameState m_LastState = Gameflow.GameState.MainMenu;
	public static ShopCategory m_CategoryToShow = ShopCategory.Dragons;

	[Header("Shop Window")]
	[FollowEnum(typeof(ShopCategory))]
	public EventButton[] m_Buttons;
	public RectTransform m_ParentPanels;
	public GameObject m_PanelPrefab;
	public TextMeshProUGUI m_GemsLabel;
	public Animator m_GemsAnimator;
	[AnimatorParameter("m_GemsAnimator")]
	public string m_NotEnoughGems;

	/// <summary>
	/// The asset ShopManager grants from; MultipleItemData reads it through the open window.
	/// </summary>
	[HideInInspector]
	public ShopDatas m_ShopData;

	private List<ShopScrollPanel> m_Panels = new List<ShopScrollPanel>();
	private bool m_Closing = false;

	protected override void Awake()
	{
		base.Awake();

		m_ShopData = Resources.Load<ShopDatas>("Data/ShopData");
		UpdateGems(DragonManager.Instance.Gems);
		DragonManager.Instance.m_OnGemsChange += UpdateGems;
	}

	void Start()
	{
		ShowCategory(m_CategoryToShow);
	}

	void OnDestroy()
	{
		if (DragonManager.Exists())
		{
			DragonManager.Instance.m_OnGemsChange -= UpdateGems;
		}
	}

	void UpdateGems(int i_Gems)
	{
		m_GemsLabel.text = i_Gems.ToString();
	}

	void ShowCategory(ShopCategory i_Category)
	{
		m_CategoryToShow = i_Category;

		foreach (ShopScrollPanel l_Panel in m_Panels)
		{
			Destroy(l_Panel.gameObject);
		}
		m_Panels.Clear();

		List<string> l_Order = m_ShopData.m_GemsOrder;
		if (i_Category == ShopCategory.Dragons)
		{
			l_Order = m_ShopData.m_DragonsOrder;
		}
		else if (i_Category == ShopCategory.Items)
		{
			l_Order = m_ShopData.m_PacksOrder;
		}

		foreach (string l_ID in l_Order)
		{
			SetupPanel(m_ShopData.GetShopData(l_ID));
		}

		// The shown tab's button is disabled so it cannot be picked again.
		for (int i = 0; i < m_Buttons.Length; i++)
		{
			m_Buttons[i].disabled = (i == (int)i_Category);
		}
	}

	void SetupPanel(ShopDatas.BaseData i_Data)
	{
		GameObject l_Obj = Instantiate(m_PanelPrefab);
		l_Obj.transform.SetParent(m_ParentPanels, false);
		l_Obj.name = i_Data.m_ShopID;

		ShopScrollPanel l_Panel = l_Obj.GetComponent<ShopScrollPanel>();
		l_Panel.SetupPanel(i_Data, this);
		m_Panels.Add(l_Panel);
	}

	public void UpdateAllPanels()
	{
		foreach (ShopScrollPanel l_Panel in m_Panels)
		{
			l_Panel.UpdateState();
		}
	}

	public void PlayNotEnoughGems()
	{
		m_GemsAnimator.SetTrigger(m_NotEnoughGems);
	}

	public void OnClick_Dragons()
	{
		ShowCategory(ShopCategory.Dragons);
	}

	public void OnClick_Items()
	{
		ShowCategory(ShopCategory.Items);
	}

	public void OnClick_Gems()
	{
		ShowCategory(ShopCategory.Gems);
	}

	public void OnClick_Restore()
	{
		Singleton<ShopManager>.Instance.RestoreTranstactions();
	}

	/// <summary>
	/// Back to m_LastState with the scene and window that state opens with. Fashion adds its own
	/// window from its scene; an unknown state goes to the selector.
	/// </summary>
	public void OnClick_Close()
	{
		if (m_Closing)
		{
			return;
		}
		m_Closing = true;

		LoadingWindow.m_NextState = m_LastState;
		switch (m_LastState)
		{
			case Gameflow.GameState.Nurture:
				LoadingWindow.m_NextScene = SceneID.ID.Gameplay;
				LoadingWindow.m_NextWindow = WindowID.ID.HUDWindow;
				break;
			case Gameflow.GameState.Fashion:
				LoadingWindow.m_NextScene = SceneID.ID.Fashion;
				break;
			case Gameflow.GameState.Adventure:
				LoadingWindow.m_NextScene = SceneID.ID.Adventure;
				LoadingWindow.m_NextWindow = WindowID.ID.AdventureWindow;
				LoadingWindow.m_AddWindowBefore = true;
				break;
			default:
				LoadingWindow.m_NextState = Gameflow.GameState.MainMenu;
				LoadingWindow.m_NextScene = SceneID.ID.ChooseCharacter;
				LoadingWindow.m_NextWindow = WindowID.ID.ChooseCharacterWindow;
				LoadingWindow.m_AddWindowBefore = true;
				break;
		}
		Close(false);
	}

	protected override void WindowClosed()
	{
		base.WindowClosed();
		WindowManager.Instance.AddWindow(WindowID.ID.TransitionWindow);
	}

	public override bool OnBackButton()
	{
		OnClick_Close();
		return true;
	}
}
