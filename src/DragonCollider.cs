/*
 * On Awake, attaches this collider item to a bone under its parent transform, as described by
 * m_BoneInfo.
 */
using UnityEngine;

public class DragonCollider : GameItem
{
	public ItemBoneInfo m_BoneInfo;

	void Awake()
	{
		AddInBone_Internal(transform.parent, m_BoneInfo);
	}
}
