/*
 * Keeps one slot per fashion type, recording the equipped item ID and the spawned object.
 * EquipItem replaces a slot's item. Tattoos are written into the body material's decal, while
 * feet, tail and wings are bound to the skeleton through FashionItemSkinned; other items are
 * attached as a GameItem to this transform. Wings fall back to the dragon's position-0 wing data
 * when unequipped, absent after loading saves, or when their prefab fails to load. Awake must run
 * before EquipAllItems, which Dragon.Setup calls, because it builds the slots and bone list.
 */
using UnityEngine;
using System.Collections.Generic;

public class FashionControl : MonoBehaviour
{
	[System.Serializable]
	public class Fashion
	{
		/// <summary>
		/// Starts null and becomes string.Empty after a clear. EquipItem's first check treats null
		/// as occupied, but that only resets the slot to Empty because m_CurrentItem is still null.
		/// </summary>
		public string m_CurrentItemID = null ;
		public GameObject m_CurrentItem = null ;
	}

	public DragonID m_Dragon ;
	[Tooltip("Ex. rootNODE")]
	public Transform m_Root ;
	[Tooltip("Ex. chaDragon1")]
	public SkinnedMeshRenderer m_BodySkin ;

	private FashionDatas.Data m_BaseWingData ;

	private Fashion[] m_Fashions ;

	private List<Transform> m_Bones = new List<Transform>() ;

	void Awake()
	{
		// Includes m_Root itself; skinned items receive this list to bind to the skeleton.
		m_Bones = new List<Transform>(m_Root.GetComponentsInChildren<Transform>()) ;
		// Slots are indexed by the FashionID value, so any type outside 0 to 6 throws
		// IndexOutOfRangeException.
		m_Fashions = new Fashion[7] ;
		for(int i = 0 ; i < m_Fashions.Length ; ++i)
		{
			m_Fashions[i] = new Fashion() ;
		}
	}

	public void EquipAllItems(DragonManager.DragonInfo i_DragonInfo)
	{
		// Fetched first: saved wings whose prefab fails to load fall back to them in the loop.
		m_BaseWingData = DragonManager.Instance.FashionData.GetData(m_Dragon, FashionID.Wings, 0) ;
		for(int i = 0 ;  i < i_DragonInfo.m_EquippedItems.Count ; ++i)
		{
			FashionDatas.Data l_Fashion = DragonManager.Instance.FashionData.GetData(i_DragonInfo.m_EquippedItems[i]) ;
			EquipItem(l_Fashion) ;
		}

		if(string.IsNullOrEmpty(m_Fashions[(int)FashionID.Wings].m_CurrentItemID))
		{
			EquipItem(m_BaseWingData) ;
		}
	}

	public Fashion EquipItem(FashionDatas.Data i_Data)
	{
		Fashion l_Slot = m_Fashions[(int)(i_Data.m_Type)] ;
		// A different item in the slot is removed first. Equipping the same ID again skips both
		// blocks and just returns the slot.
		if(l_Slot.m_CurrentItemID != string.Empty && l_Slot.m_CurrentItemID != i_Data.m_UniqueID)
		{
			if(l_Slot.m_CurrentItem != null)
			{
				l_Slot.m_CurrentItem.GetComponent<GameItem>().Remove() ;
			}

			l_Slot.m_CurrentItemID = string.Empty ;
		}

		if(l_Slot.m_CurrentItemID != i_Data.m_UniqueID)
		{
			l_Slot.m_CurrentItemID = i_Data.m_UniqueID ;

			GameObject l_Prefab = i_Data.m_Asset.Load<GameObject>() ;
			// For wings, the slot is reset and the base wings are equipped instead. The caller
			// still gets null, so no slot-based effect is played.
			if(l_Prefab == null)
			{
				if(i_Data.m_Type == FashionID.Wings)
				{
					l_Slot.m_CurrentItemID = string.Empty ;

					EquipItem(m_BaseWingData) ;
				}

				return null ;
			}

			if(i_Data.m_Type == FashionID.Tattoos)
			{
				// The prefab is instantiated only to read its texture, then destroyed.
				// m_CurrentItem is not set for tattoos.
				GameObject l_Tattoo = Instantiate(l_Prefab) ;
				FashionItemTattoo l_Decal = l_Tattoo.GetComponent<FashionItemTattoo>() ;
				m_BodySkin.material.SetFloat("_DecalToggle", 1.0f);
				m_BodySkin.material.SetTexture("_Decal", l_Decal.m_Texture);
				Destroy(l_Tattoo) ;
			}
			else
			{
				l_Slot.m_CurrentItem = Instantiate(l_Prefab) ;

				// Keeps the item alive across scene loads, independent of the dragon's own
				// lifetime.
				DontDestroyOnLoad(l_Slot.m_CurrentItem) ;

				if(i_Data.m_Type == FashionID.Feet || i_Data.m_Type == FashionID.Tail || i_Data.m_Type == FashionID.Wings)
				{
					l_Slot.m_CurrentItem.GetComponent<FashionItemSkinned>().AddSkinnedInRoot(m_Root, m_Bones, m_Dragon) ;
				}
				else
				{
					l_Slot.m_CurrentItem.GetComponent<GameItem>().AddInBone(this.transform) ;
				}
			}
		}

		return l_Slot ;
	}

	public void UnequipItem(FashionDatas.Data i_Data)
	{
		Fashion l_Slot = m_Fashions[(int)(i_Data.m_Type)] ;
		// IsNullOrEmpty also covers the initial null ID of a slot never equipped.
		if(!string.IsNullOrEmpty(l_Slot.m_CurrentItemID))
		{
			if(i_Data.m_Type == FashionID.Tattoos)
			{
				// Clears the decal toggle and texture; there is no object to remove.
				UnequipTattoo() ;
			}
			else
			{
				GameItem l_Item = l_Slot.m_CurrentItem.GetComponent<GameItem>() ;
				if(l_Item != null)
				{
					l_Item.Remove() ;
				}
			}

			l_Slot.m_CurrentItemID = string.Empty ;
		}

		// Runs even when the slot was already empty, so a dragon is never left wingless by an
		// unequip.
		if(i_Data.m_Type == FashionID.Wings)
		{
			EquipItem(m_BaseWingData) ;
		}
	}

	private void UnequipTattoo()
	{
		m_BodySkin.material.SetFloat("_DecalToggle", 0.0f);
		m_BodySkin.material.SetTexture("_Decal", null);
	}
}
