using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DRAVATRO_Audio;

/// <summary>
/// One outfit tile of FashionWindow. Until bought it shows the gem price, and the level needed
/// while the dragon is below it; once bought, whether it is worn. A click buys (enough gems and
/// level), or puts the item on or takes it off.
/// </summary>
public class PanelFashionItem : MonoBehaviour
{
	public Image m_Icon;
	public Transform m_ParentIcon;
	public GameObject m_PriceTag;
	public TextMeshProUGUI m_Price;
	public GameObject m_LevelTag;
	public TextMeshProUGUI m_Level;
	public GameObject m_IconEquipped;
	public Animator m_Animator;
	[AnimatorParameter("m_Animator")]
	public string m_TriggerOut;

	[Header("Prefabs")]
	public GameObject m_NewFX;

	[HideInInspector]
	public FashionDatas.Data m_Data = null;

	private FashionWindow m_Window = null;
	private FashionDatas.ShopInfo m_Info = null;
	private GameObject m_NewFXObj = null;

	public void SetupPanel(FashionDatas.Data i_Data, FashionWindow i_Window)
	{
		m_Data = i_Data;
		m_Window = i_Window;
		m_Info = DragonManager.Instance.FashionData.GetShopInfo(i_Data.m_Type, i_Data.m_FashionPosition);
		gameObject.name = i_Data.m_UniqueID;

		// As in LevelUpItem: a sprite, or the item's own model posed as an icon.
		if (i_Data.m_Use2DIcon)
		{
			m_Icon.sprite = i_Data.m_Icon.Load<Sprite>();
		}
		else
		{
			m_Icon.gameObject.SetActive(false);
			i_Data.m_Asset.Instantiate().GetComponent<GameItem>().AddInIcon(m_ParentIcon, i_Data);
		}

		UpdatePanel();
	}

	public void UpdatePanel()
	{
		bool l_Bought = DragonManager.Instance.IsItemBought(m_Data.m_UniqueID);

		m_PriceTag.SetActive(!l_Bought);
		m_Price.text = m_Info.m_Price.ToString();
		// Shop levels are zero-based like CurrentLevel and shown one-based.
		m_LevelTag.SetActive(!l_Bought && !HasLevel());
		m_Level.text = (m_Info.m_Level + 1).ToString();
		m_IconEquipped.SetActive(l_Bought && DragonManager.Instance.IsItemEquipped(m_Data.m_UniqueID));
	}

	/// <summary>
	/// Called once the list has come in: a new item gets its marker.
	/// </summary>
	public void AnimInFinished()
	{
		if (m_NewFXObj == null && DragonManager.Instance.m_NewFashionItems.Contains(m_Data.m_UniqueID))
		{
			m_NewFXObj = Instantiate(m_NewFX);
			m_NewFXObj.transform.SetParent(transform, false);
		}
	}

	public void AnimOutStarted()
	{
		m_Animator.SetTrigger(m_TriggerOut);
	}

	bool HasGems()
	{
		return DragonManager.Instance.Gems >= m_Info.m_Price;
	}

	bool HasLevel()
	{
		return DragonManager.Instance.CurrentDragon.CurrentLevel >= m_Info.m_Level;
	}

	public void OnClickPanel()
	{
		DragonManager l_Manager = DragonManager.Instance;
		if (!l_Manager.IsItemBought(m_Data.m_UniqueID))
		{
			if (HasGems() && HasLevel())
			{
				l_Manager.RemoveGems(m_Info.m_Price);
				l_Manager.BuyItem(m_Data.m_UniqueID);
				AudioManager.Instance.Play(AudioID_Global.ui_clic_purchase);
				Equip();
			}
			else
			{
				AudioManager.Instance.Play(AudioID_Global.ui_clic_lock);
				if (!HasGems())
				{
					VOManager.Instance.Play(AudioID_Global.id_Gems);
					m_Window.PlayNotEnoughGems();
				}
				if (!HasLevel())
				{
					m_Window.PlayToLowLevel();
				}
			}
		}
		else if (l_Manager.IsItemEquipped(m_Data.m_UniqueID))
		{
			AudioManager.Instance.Play(AudioID_Global.ui_clic_item);
			l_Manager.UnequipItem(m_Data);
		}
		else
		{
			AudioManager.Instance.Play(AudioID_Global.ui_clic_item);
			Equip();
		}

		// Another item of the same slot may have come off, so every tile refreshes.
		m_Window.UpdateAllPanels();
	}

	void Equip()
	{
		DragonManager.Instance.EquipItem(m_Data);
		m_Window.ItemFromCategorySelected(m_Data);
		TutorialManager.Instance.ActionCompleted(TutorialAction.ChooseItem);

		if (m_NewFXObj != null)
		{
			Destroy(m_NewFXObj);
		}
	}
}
