using UnityEngine;

/// <summary>
/// Garden decoration prefab: placed in a zone by LandscapingRefs, shown as an icon in the menus.
/// </summary>
public class LandscapingItem : GameItem
{
	public ItemIconInfo m_IconInfo = null;

	public override void AddInIcon(Transform i_Parent, FashionDatas.Data i_Data)
	{
		AddInIcon_Internal(i_Parent, i_Data, m_IconInfo);
	}
}
