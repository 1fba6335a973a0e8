using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Garden decoration catalogue. Each item fills one zone of the garden.
/// </summary>
public class LandscapingDatas : ScriptableObject
{
	[Serializable]
	public class Data
	{
		public string m_UniqueID = string.Empty;
		public FashionPack m_Pack = FashionPack.None;
		public int m_Zone = 0;
		public ResourcesAsset m_Asset = new ResourcesAsset();
		public int m_GemsCost = 0;
	}

	public List<Data> m_Landscapings = new List<Data>();

	/// <summary>
	/// Returns the first match by ID, or null.
	/// </summary>
	public Data GetData(string i_UniqueID)
	{
		foreach (Data l_Data in m_Landscapings)
		{
			if (l_Data.m_UniqueID == i_UniqueID)
			{
				return l_Data;
			}
		}
		return null;
	}

	/// <summary>
	/// Returns -1 when the catalogue is empty, like FashionDatas.GetLowestPrice.
	/// </summary>
	public int GetLowestPrice()
	{
		int l_LowestPrice = -1;
		foreach (Data l_Data in m_Landscapings)
		{
			if (l_LowestPrice == -1 || l_LowestPrice > l_Data.m_GemsCost)
			{
				l_LowestPrice = l_Data.m_GemsCost;
			}
		}
		return l_LowestPrice;
	}
}
