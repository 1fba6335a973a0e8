using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using DravatroSerialization;

/// <summary>
/// Adventure tuning: the durations a generated adventure picks from and the art and texts of each
/// location.
/// </summary>
public class AdventureDatas : ScriptableObject
{
	[Serializable]
	public class DurationData : IDravatroSerializable
	{
		[TimeSpan(TimeSpanAttribute.Value.Hours | TimeSpanAttribute.Value.Minutes)]
		public long m_Duration;
		public int m_XPReward;

		/// <summary>
		/// Part of the Adventure save record: the order must match WriteBinary.
		/// </summary>
		public IDravatroSerializable ReadBinary(BinaryReader i_Input)
		{
			DravatroSerializer<long>.Read(i_Input, ref m_Duration);
			DravatroSerializer<int>.Read(i_Input, ref m_XPReward);
			return this;
		}

		public void WriteBinary(BinaryWriter i_Output)
		{
			DravatroSerializer<long>.Write(i_Output, m_Duration);
			DravatroSerializer<int>.Write(i_Output, m_XPReward);
		}
	}

	[Serializable]
	public class AdventureLocationData
	{
		public AdventureLocation m_Location;
		public string m_LocationLoc;
		public string m_CollectLoc;
		public string m_MeetLoc;
		public ResourcesAsset m_LocationAsset = new ResourcesAsset();
		public ResourcesAsset m_CollectAsset = new ResourcesAsset();
		public ResourcesAsset m_ExploreAsset = new ResourcesAsset();
		public ResourcesAsset m_MeetAsset = new ResourcesAsset();
		public bool m_RandomMeet;
	}

	/// <summary>
	/// At least two entries: the tutorial adventure takes its duration from entry 1 and its XP from
	/// entry 0.
	/// </summary>
	public List<DurationData> m_DurationDatas = new List<DurationData>();
	public List<AdventureLocationData> m_LocationDatas = new List<AdventureLocationData>();

	/// <summary>
	/// Returns null when no entry has that location; callers expect one for every location.
	/// </summary>
	public AdventureLocationData GetLocationData(AdventureLocation i_Location)
	{
		foreach (AdventureLocationData l_Data in m_LocationDatas)
		{
			if (l_Data.m_Location == i_Location)
			{
				return l_Data;
			}
		}
		return null;
	}
}
