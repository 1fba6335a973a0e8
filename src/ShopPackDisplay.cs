/*
 * On Start, equips every fashion item in the configured pack onto the dragon preview. It then
 * moves this object and all its descendants onto the UI layer.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopPackDisplay : MonoBehaviour
{
	public FashionPack			m_FashionPack;
	public FashionDragon		m_FashionDragon;

	public void Start()
	{
		List<FashionDatas.Data> l_ListFashions = Singleton<DragonManager>.Instance.FashionData.GetPackItems(m_FashionPack);
		foreach (FashionDatas.Data l_FashionData in l_ListFashions)
		{
			m_FashionDragon.EquipItem(l_FashionData);
		}

		SetLayerRecursive(transform, LayerMask.NameToLayer("UI"));
	}

	/// <summary>
	/// Recurses depth-first through the transform hierarchy, setting each object's layer before
	/// visiting its children.
	/// </summary>
	protected void SetLayerRecursive(Transform i_Transform, int i_Layer)
	{
		i_Transform.gameObject.layer = i_Layer;
		foreach (Transform l_Child in i_Transform)
		{
			SetLayerRecursive(l_Child, i_Layer);
		}
	}
}
