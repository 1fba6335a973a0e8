using System;
using UnityEngine;

/// <summary>
/// References of the garden in the Gameplay scene: the zones that show the equipped decorations
/// and the camera view used while decorating.
/// </summary>
public class LandscapingRefs : Singleton<LandscapingRefs>
{
	/// <summary>
	/// One anchor per zone (LandscapingDatas.Data.m_Zone indexes m_Zones). A zone shows at most one
	/// item, as a child named after the item's ID.
	/// </summary>
	[Serializable]
	public class Garden
	{
		public Transform[] m_Zones;

		public void EquipItem(LandscapingDatas.Data i_Data)
		{
			Transform l_Zone = m_Zones[i_Data.m_Zone];
			foreach (Transform l_Child in l_Zone)
			{
				UnityEngine.Object.Destroy(l_Child.gameObject);
			}

			GameObject l_Item = i_Data.m_Asset.Instantiate();
			l_Item.name = i_Data.m_UniqueID;
			l_Item.transform.SetParent(l_Zone, false);
		}

		public void UnequipItem(LandscapingDatas.Data i_Data)
		{
			Transform l_Item = m_Zones[i_Data.m_Zone].Find(i_Data.m_UniqueID);
			if (l_Item != null)
			{
				UnityEngine.Object.Destroy(l_Item.gameObject);
			}
		}
	}

	public Garden m_Landscaping;
	public Transform m_CameraView;

	void Start()
	{
		foreach (string l_ID in Singleton<DragonManager>.Instance.CurrentDragon.m_EquippedLandscaping)
		{
			m_Landscaping.EquipItem(Singleton<DragonManager>.Instance.LandscapingData.GetData(l_ID));
		}
	}

	/// <summary>
	/// Step action of the transition into Landscaping: the camera holds the garden view until the
	/// Nurture dragon takes it back.
	/// </summary>
	public void OpenLandscaping()
	{
		NurtureCamera.Instance.SetStatic(m_CameraView.position, m_CameraView.rotation);
	}
}
