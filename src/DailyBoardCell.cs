/*
 * Shows one board cell's reward art and its dragon stamp for the position in m_Index. LoadIcon
 * draws the reward either as a static sprite or as an effect prefab taken from the DailyBoardPopup
 * window. LoadStamp shows a stamp that is already recorded, while LoadAnimatedStamp plays the
 * stamping and adds the popup's new effect. Reset destroys the spawned effects and hides both
 * images so the cell can be filled again.
 */
using UnityEngine;
using UnityEngine.UI;
using DRAVATRO_LayerWindow;

public class DailyBoardCell : MonoBehaviour
{
	/// <summary>
	/// Board position of this cell; it is compared with the current cell index and used to look up
	/// both the reward content and the stamped dragon.
	/// </summary>
	public int m_Index;
	
	private Image m_Stamp;
	private Image m_Icon;
	private GameObject m_AnimatedIcon;
	private GameObject m_NewFXObject;

	/// <summary>
	/// Set by LoadStamp() and by the icon loaders; LoadAnimatedStamp reads it without fetching it,
	/// so one of those must run first.
	/// </summary>
	private DailyBoardPopup popup;

	void Start () 
	{
		
	}

	public void Reset()
	{
		if (m_AnimatedIcon != null)
		{
			GameObject.Destroy(m_AnimatedIcon);
		}

		if (m_NewFXObject != null)
		{
			GameObject.Destroy(m_NewFXObject);
		}

		if (m_Icon != null)
		{
			m_Icon.sprite = null;
			m_Icon.enabled = false;
		}
		
		if(m_Stamp != null)
		{
			m_Stamp.sprite = null;
			m_Stamp.enabled = false;
			m_Stamp.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Parents a new copy of the prefab to this cell, then zeroes its local position and sets unit
	/// scale, so it sits centred on the cell at its own size.
	/// </summary>
	GameObject LoadFX(GameObject prefab)
	{
		GameObject fxObject = GameObject.Instantiate(prefab);
		fxObject.transform.SetParent(this.transform);
		fxObject.transform.localPosition = Vector3.zero;
		fxObject.transform.localScale = Vector3.one;

		return fxObject;
	}

	public void LoadStamp()
	{
		popup = WindowManager.Instance.GetWindow(WindowID.ID.DailyBoardPopup) as DailyBoardPopup;

		DragonID dragonId = DailyRewardManager.Instance.GetDragonInCell(0, m_Index);
		// Cells without a recorded dragon keep whatever state Reset left them in.
		if (dragonId != DragonID.None)
		{
			LoadStamp(dragonId);
			m_Stamp.GetComponent<Animator>().SetBool("Instant", true);
		}
	}

	public void LoadStamp(DragonID id)
	{
		if (m_Stamp == null)
		{
			// Looked up once and cached; later calls reuse it.
			m_Stamp = transform.FindChild("Stamp").GetComponent<Image>();
		}

		m_Stamp.gameObject.SetActive(true);
		m_Stamp.enabled = true;
		ResourcesAsset resourceAsset = DragonManager.Instance.DragonData.GetData(id).m_IconStamp;
		m_Stamp.sprite = resourceAsset.Load<Sprite>();
	}

	public void LoadAnimatedStamp(DragonID id)
	{	
		LoadStamp (id);

		m_Stamp.GetComponent<Animator>().SetBool("IN", true);
		m_Stamp.GetComponent<Animator>().SetBool("Stamped", true);
		m_NewFXObject = LoadFX(popup.m_fxNew);

		if (m_AnimatedIcon != null)
		{
			m_AnimatedIcon.GetComponent<Animator>().SetBool("Stamped", true);
		}
	}

	void LoadNormalIcon(DailyRewardType i_Type)
	{
		popup = WindowManager.Instance.GetWindow(WindowID.ID.DailyBoardPopup) as DailyBoardPopup;

		m_Icon = transform.FindChild("Icon").GetComponent<Image>();
		m_Icon.enabled = true;

		ResourcesAsset resourceAsset = popup.GetAssetForType(i_Type);
		if(resourceAsset != null)
		{
			m_Icon.sprite = resourceAsset.Load<Sprite>();
		}
	}

	void LoadAnimatedIcon(DailyRewardType i_Type)
	{
		popup = WindowManager.Instance.GetWindow(WindowID.ID.DailyBoardPopup) as DailyBoardPopup;

		GameObject iconFX = null;

		string animationBool = string.Empty;
		bool animationState = false;

		// Of the animated types, only these three pick a prefab; the two egg types share one and
		// differ only by the Animator flag they set.
		if (i_Type == DailyRewardType.SuperDailySpin)
		{
			iconFX = popup.m_fxSuperDailySpin;
		}
		if (i_Type == DailyRewardType.HalfEgg)
		{
			iconFX = popup.m_fxEgg;
			animationBool = "Half";
			animationState = true;
		}
		if (i_Type == DailyRewardType.FullEgg)
		{
			iconFX = popup.m_fxEgg;
			animationBool = "Full";
			animationState = true;
		}

		GameObject cellObject = LoadFX(iconFX);
		
		// Moved first among the cell's children so it is drawn behind the stamp and the other
		// siblings.
		cellObject.transform.SetAsFirstSibling();
		
		if(!animationBool.Equals(string.Empty))
		{
			cellObject.GetComponent<Animator>().SetBool(animationBool, animationState);
		}
		
		int currentCellIndex = DailyRewardManager.Instance.GetCurrentCellIndex();
		// m_Index already counts over all pages, as the grid and LoadStamp read it (adding the page,
		// still 1 before GoToPage, put every icon 15 cells off).
		// Rewards before the current cell were already collected, so their effect starts in the
		// stamped state.
		if(m_Index < currentCellIndex)
		{
			cellObject.GetComponent<Animator>().SetBool("Stamped", true);
		}

		m_AnimatedIcon = cellObject;
	}

	public void LoadIcon(DailyRewardType i_Type)
	{
		// These three types use a static sprite; every other type goes through LoadAnimatedIcon.
		if(i_Type == DailyRewardType.SpinItem || i_Type == DailyRewardType.Fashion || i_Type == DailyRewardType.Landscaping)
		{
			LoadNormalIcon(i_Type);
		}
		else
		{
			LoadAnimatedIcon(i_Type);
		}
	}
}
