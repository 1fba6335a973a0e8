/*
 * Holds the regular, dragon-specific and menu versions of a skinned item, keeps only the one a
 * given use needs and destroys the rest. Equipping on a dragon keeps the special or the regular
 * version. Showing as an icon keeps just the menu version, and Remove clears all three before the
 * base removal.
 */
using System.Collections.Generic;
using UnityEngine;

public class FashionItemSkinned : GameItem
{
	[Header("When an item needs to be different for a certain dragon")]
	public DragonID m_SpecialDragon = DragonID.None;

	public ItemIconInfo m_IconInfo = null;
	public GameObject m_GameItem = null;
	public GameObject m_MenuItem = null;
	public GameObject m_SpecialGameItem = null;


	public void AddSkinnedInRoot (Transform i_Root, List<Transform> i_AllBones, DragonID i_DragonParent)
	{
		transform.SetParent(i_Root.parent);

		// The special version is used only when the target dragon matches m_SpecialDragon and a
		// special object exists; otherwise m_GameItem must be set.
		if(m_SpecialDragon == i_DragonParent && m_SpecialGameItem != null)
		{
			m_SpecialGameItem.GetComponent<SkinnedItemData>().AddInRoot(i_Root, i_AllBones);
			if(m_GameItem != null)
			{
				Destroy(m_GameItem);
			}
		}
		else 
		{
			m_GameItem.GetComponent<SkinnedItemData>().AddInRoot(i_Root, i_AllBones);
			
			if(m_SpecialGameItem != null)
			{
				Destroy(m_SpecialGameItem);
			}
		}
		
		if(m_MenuItem != null)
		{
			Destroy(m_MenuItem);
		}
	}
	
	public override void AddInIcon (Transform i_Parent, FashionDatas.Data i_Data)
	{
		AddInIcon_Internal(i_Parent, i_Data, m_IconInfo);
		
		if(m_GameItem != null)
		{
			Destroy(m_GameItem);
		}
		if(m_SpecialGameItem != null)
		{
			Destroy(m_SpecialGameItem);
		}
	}

	public override void Remove ()
	{
		if(m_GameItem != null)
		{
			Destroy(m_GameItem);
		}
		if(m_SpecialGameItem != null)
		{
			Destroy(m_SpecialGameItem);
		}
		if(m_MenuItem != null)
		{
			Destroy(m_MenuItem);
		}
		
		base.Remove ();
	}
}
