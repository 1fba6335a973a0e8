/*
 * Serialized catalogue of fashion items and shop price entries. It provides lookups by unique ID,
 * by owner, type and position, by pack for ownerless items, and shop info by type and position,
 * plus the lowest shop price. Clone and SetData copy every field, building new ResourcesAsset
 * instances from the source's assets.
 */
using System.Collections.Generic;
using System;

using UnityEngine;
using UnityEngine.UI;

public class FashionDatas : ScriptableObject
{
	[Serializable]
	public class Data
	{
		public Data()
		{
		}

		/// <summary>
		/// Key that FashionControl stores in its slots to tell whether an item is already equipped.
		/// </summary>
		public string m_UniqueID = string.Empty ;
		public bool m_HasOwner = true ;
		public bool m_HiddenFashion = false;
		public DragonID m_Owner = DragonID.None ;
		public FashionPack m_Pack = FashionPack.None ;
		public FashionID m_Type = FashionID.None ;
		public int m_FashionPosition = 0 ;

		public ResourcesAsset m_Asset = new ResourcesAsset() ;

		public bool m_Use2DIcon = false ;
		public ResourcesAsset m_Icon = new ResourcesAsset() ;

		/// <summary>
		/// Value fields are copied directly, while both assets are rebuilt through the
		/// ResourcesAsset copy constructor.
		/// </summary>
		public Data Clone()
		{
			return new Data()
			{
				m_UniqueID = m_UniqueID,
				m_HiddenFashion = m_HiddenFashion,
				m_HasOwner = m_HasOwner,
				m_Owner = m_Owner,
				m_Pack = m_Pack,
				m_Type = m_Type,
				m_FashionPosition = m_FashionPosition,
				m_Asset = new ResourcesAsset(m_Asset),
				m_Use2DIcon = m_Use2DIcon,
				m_Icon = new ResourcesAsset(m_Icon)
			};
		}

		/// <summary>
		/// Same field-by-field copy as Clone, applied in place to this instance.
		/// </summary>
		public void SetData(Data i_New)
		{
			m_UniqueID = i_New.m_UniqueID;
			m_HiddenFashion = i_New.m_HiddenFashion;
			m_HasOwner = i_New.m_HasOwner;
			m_Owner = i_New.m_Owner;
			m_Pack = i_New.m_Pack;
			m_Type = i_New.m_Type;
			m_FashionPosition = i_New.m_FashionPosition;
			m_Asset = new ResourcesAsset(i_New.m_Asset);
			m_Use2DIcon = i_New.m_Use2DIcon ;
			m_Icon = new ResourcesAsset(i_New.m_Icon);
		}
	}

	[Serializable]
	public class ShopInfo
	{
		public FashionID m_FashionID;
		public int m_FashionPosition = 0;
		public int m_Level;
		public int m_Price;
	}

	public List<Data> m_Fashions = new List<Data>() ;
	public List<ShopInfo> m_ShopInfos = new List<ShopInfo>();

	/// <summary>
	/// Linear search that returns the first match, or null.
	/// </summary>
	public Data GetData(string i_UniqueID)
	{
		foreach(Data l_Data in m_Fashions)
		{
			if(l_Data.m_UniqueID == i_UniqueID)
			{
				return l_Data ;
			}
		}

		return null ;
	}

	/// <summary>
	/// FashionControl calls this with (dragon, Wings, 0) to find the base wings.
	/// </summary>
	public Data GetData(DragonID i_DragID, FashionID i_FashID, int i_Position)
	{
		foreach(Data l_Data in m_Fashions)
		{
			if(l_Data.m_Owner == i_DragID && l_Data.m_Type == i_FashID && l_Data.m_FashionPosition == i_Position)
			{
				return l_Data ;
			}
		}

		return null ;
	}

	/// <summary>
	/// Only items with m_HasOwner false are returned; the result is a new list, empty if nothing
	/// matches.
	/// </summary>
	public List<Data> GetPackItems(FashionPack i_pack)
	{
		List<Data> l_Data = new List<Data>() ;

		foreach(Data l_Fashion in m_Fashions)
		{
			if(!l_Fashion.m_HasOwner && l_Fashion.m_Pack == i_pack)
			{
				l_Data.Add(l_Fashion) ;
			}
		}

		return l_Data ;
	}

	public ShopInfo GetShopInfo(FashionID i_ID, int i_Position)
	{
		foreach(ShopInfo l_Info in m_ShopInfos)
		{
			if(l_Info.m_FashionID == i_ID &&
			   l_Info.m_FashionPosition == i_Position)
			{
				return l_Info;
			}
		}

		return null;
	}

	/// <summary>
	/// Uses -1 as the "no price yet" marker, so an empty list returns -1. For prices 30, 10 and 20,
	/// the result is 30, then 10, and 10 is kept.
	/// </summary>
	public int GetLowestPrice()
	{
		int l_LowestPrice = -1;

		foreach(ShopInfo l_Info in m_ShopInfos)
		{
			if(l_LowestPrice == -1 || l_LowestPrice > l_Info.m_Price)
			{
				l_LowestPrice = l_Info.m_Price;
			}
		}

		return l_LowestPrice;
	}
}
