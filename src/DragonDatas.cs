/*
 * Serialized catalogue of per-dragon data: localized text keys, voice-over names, prefab,
 * controller and icon assets, and an editor colour. Entries are found by DragonID through a linear
 * search, and Dragon.Setup passes each controller asset to the matching behaviour.
 */
using System.Collections.Generic;

using UnityEngine;

public class DragonDatas : ScriptableObject
{
	[System.Serializable]
	public class Data
	{
		public DragonID m_ID;

		public bool m_IncludeInBuild = false;

		/// <summary>
		/// Keys are built from the enum name, so an m_ID printing as Foo gives "id_Foo_Name".
		/// FlightText uses the suffix "_Flying" rather than "_Flight".
		/// </summary>
		public string NameText
		{
			get
			{
				return LocalizationManager.Instance.GetString("id_"+m_ID.ToString()+"_Name");
			}
		}

		public string TrainerText
		{
			get
			{
				return LocalizationManager.Instance.GetString("id_"+m_ID.ToString()+"_Trainer");
			}
		}

		public string BreathText
		{
			get
			{
				return LocalizationManager.Instance.GetString("id_"+m_ID.ToString()+"_Breath");
			}
		}

		public string FlightText
		{
			get
			{
				return LocalizationManager.Instance.GetString("id_"+m_ID.ToString()+"_Flying");
			}
		}

		public string FoodText
		{
			get
			{
				return LocalizationManager.Instance.GetString("id_"+m_ID.ToString()+"_Food");
			}
		}

		public string m_DragonVO;
		public string m_BioVO;

		public ResourcesAsset m_Prefab = new ResourcesAsset();
		public ResourcesAsset m_PrefabSelector = new ResourcesAsset();
		public ResourcesAsset m_PrefabAdventure = new ResourcesAsset();
		public ResourcesAsset m_PrefabEgg = new ResourcesAsset();
		public ResourcesAsset m_PrefabEggSelector = new ResourcesAsset();

		/// <summary>
		/// Each controller field goes to the BaseDragon of the same activity in Dragon.Setup; the
		/// raft behaviour receives m_RaftingController.
		/// </summary>
		public ResourcesAsset m_NurtureController = new ResourcesAsset();
		public ResourcesAsset m_FashionController = new ResourcesAsset();
		public ResourcesAsset m_FlightController = new ResourcesAsset();
		public ResourcesAsset m_BreathController = new ResourcesAsset();
		public ResourcesAsset m_AdventureController = new ResourcesAsset();
		public ResourcesAsset m_RaftingController = new ResourcesAsset();

		public ResourcesAsset m_IconPrincess = new ResourcesAsset();
		public ResourcesAsset m_IconPrincessSmall = new ResourcesAsset();
		public ResourcesAsset m_IconPrincessAdv = new ResourcesAsset();
		public ResourcesAsset m_IconStamp = new ResourcesAsset();

		public Color m_EditorColor = Color.white;
	}

	public List<Data> m_Dragons = new List<Data>();

	/// <summary>
	/// Returns the first entry with a matching ID, or null when none matches.
	/// </summary>
	public Data GetData(DragonID i_ID)
	{
		foreach(Data l_Data in m_Dragons)
		{
			if(l_Data.m_ID == i_ID)
			{
				return l_Data;
			}
		}

		return null;
	}
}
