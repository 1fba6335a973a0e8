using System.Collections.Generic;
using UnityEngine;
using TMPro;
using DRAVATRO_LayerWindow;

/// <summary>
/// Garden decorating menu, opened over the Gameplay scene in the Landscaping state: one
/// PanelLandscaping per item on offer. A zone holds one item, so equipping one takes off the
/// other items of its zone. Closing goes back to Nurture.
/// </summary>
public class LandscapingWindow : Window
{
	[Header("Landscaping Window")]
	public RectTransform m_ParentPanels;
	public GameObject m_PanelPrefab;
	public TextMeshProUGUI m_GemsLabel;
	public Animator m_GemsAnimator;
	[AnimatorParameter("m_GemsAnimator")]
	public string m_NotEnoughGems;

	private List<PanelLandscaping> m_Panels = new List<PanelLandscaping>();
	private List<string> m_LastEquipped;
	private bool m_Closing = false;

	protected override void Awake()
	{
		base.Awake();

		UpdateGems(DragonManager.Instance.Gems);
		DragonManager.Instance.m_OnGemsChange += UpdateGems;
		m_LastEquipped = new List<string>(DragonManager.Instance.CurrentDragon.m_EquippedLandscaping);
	}

	/// <summary>
	/// Lists items without a pack, bought ones and those of an active pack; like fashion pack items,
	/// the latter and free ones are granted when listed.
	/// </summary>
	void Start()
	{
		DragonManager l_Manager = DragonManager.Instance;
		foreach (LandscapingDatas.Data l_Data in l_Manager.LandscapingData.m_Landscapings)
		{
			if (l_Data.m_Pack == FashionPack.None || l_Manager.PackActive(l_Data.m_Pack.ToString()) || l_Manager.IsItemLandscapingBought(l_Data.m_UniqueID))
			{
				if (l_Data.m_Pack != FashionPack.None || l_Data.m_GemsCost == 0)
				{
					l_Manager.BuyLandscapingItem(l_Data.m_UniqueID);
				}

				GameObject l_Obj = Instantiate(m_PanelPrefab);
				l_Obj.transform.SetParent(m_ParentPanels, false);

				PanelLandscaping l_Panel = l_Obj.GetComponent<PanelLandscaping>();
				l_Panel.SetupPanel(l_Data, this);
				m_Panels.Add(l_Panel);
			}
		}
	}

	void OnDestroy()
	{
		if (DragonManager.Exists())
		{
			DragonManager.Instance.m_OnGemsChange -= UpdateGems;
			// As in FashionWindow, new-item marks last only while the menu is open.
			DragonManager.Instance.m_NewLandscapingItems.Clear();
		}
	}

	void UpdateGems(int i_Gems)
	{
		m_GemsLabel.text = i_Gems.ToString();
	}

	/// <summary>
	/// The panel has already taken the gems, bought and equipped the item.
	/// </summary>
	public void BuyItem(LandscapingDatas.Data i_Data)
	{
		EquipItem(i_Data);
	}

	public void EquipItem(LandscapingDatas.Data i_Data)
	{
		// The new item was appended to the equipped list, so the first item of its zone is an older
		// one until only the new one is left.
		DragonManager l_Manager = DragonManager.Instance;
		string l_Old = l_Manager.GetZoneItemEquipped(i_Data.m_Zone);
		while (l_Old != string.Empty && l_Old != i_Data.m_UniqueID)
		{
			l_Manager.UnequipLandscapingItem(l_Old);
			l_Old = l_Manager.GetZoneItemEquipped(i_Data.m_Zone);
		}

		UpdatePanels();
	}

	public void UnequipItem(LandscapingDatas.Data i_Data)
	{
		UpdatePanels();
	}

	public void PlayNotEnoughGems()
	{
		m_GemsAnimator.SetTrigger(m_NotEnoughGems);
	}

	void UpdatePanels()
	{
		foreach (PanelLandscaping l_Panel in m_Panels)
		{
			l_Panel.UpdatePanel();
		}
	}

	/// <summary>
	/// No scene change: the transition only goes back to the Nurture state and its HUD. The
	/// landscaping request counts when the garden changed.
	/// </summary>
	public void OnClick_Close()
	{
		if (m_Closing)
		{
			return;
		}
		m_Closing = true;

		List<string> l_Equipped = DragonManager.Instance.CurrentDragon.m_EquippedLandscaping;
		bool l_Changed = l_Equipped.Count != m_LastEquipped.Count || !l_Equipped.TrueForAll(m_LastEquipped.Contains);
		RequestManager.Instance.ActivityFinished(RequestManager.RequestType.Landscaping, l_Changed);

		LoadingWindow.m_NextState = Gameflow.GameState.Nurture;
		LoadingWindow.m_NextWindow = WindowID.ID.HUDWindow;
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
