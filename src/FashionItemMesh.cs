/*
 * Attaches the item to a bone or builds its icon, passing this item's own bone or icon settings to
 * the shared GameItem helpers.
 */
using UnityEngine;

public class FashionItemMesh : GameItem
{
	public ItemBoneInfo m_BoneInfo = null;
	public ItemIconInfo m_IconInfo = null;

	public override void AddInBone (Transform i_Bone)
	{	
		AddInBone_Internal(i_Bone, m_BoneInfo);
	}
	
	public override void AddInIcon (Transform i_Parent, FashionDatas.Data i_Data)
	{
		AddInIcon_Internal(i_Parent, i_Data, m_IconInfo);
	}
}
