using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the items put on a dragon's bone or shown as an icon in a menu.
/// </summary>
public class GameItem : MonoBehaviour
{
	public virtual void AddInBone(Transform i_Root)
	{
		AddInBone_Internal(i_Root, null);
	}

	public virtual void AddInIcon(Transform i_Parent, FashionDatas.Data i_Data)
	{
		AddInIcon_Internal(i_Parent, i_Data, null);
	}

	/// <summary>
	/// Takes the item off: its object is destroyed.
	/// </summary>
	public virtual void Remove()
	{
		Destroy(gameObject);
	}

	/// <summary>
	/// Parents the item to the bone named by i_Info under i_Root (the root when no bone has that
	/// name) with the info's local offset, rotation and scale. No info means the root, untransformed.
	/// </summary>
	protected void AddInBone_Internal(Transform i_Root, ItemBoneInfo i_Info)
	{
		if (i_Info == null)
		{
			i_Info = new ItemBoneInfo();
		}

		transform.SetParent(FindBone(i_Root, i_Info.m_BoneName), false);
		transform.localPosition = i_Info.m_Position;
		transform.localRotation = Quaternion.Euler(i_Info.m_Rotation);
		transform.localScale = i_Info.m_Scale;
	}

	/// <summary>
	/// Parents the item under a menu's icon holder with the info's pose and puts it on the holder's
	/// layer, so the UI camera draws it. i_Data may be null (decorations).
	/// </summary>
	protected void AddInIcon_Internal(Transform i_Parent, FashionDatas.Data i_Data, ItemIconInfo i_Info)
	{
		if (i_Info == null)
		{
			i_Info = new ItemIconInfo();
		}

		transform.SetParent(i_Parent, false);
		transform.localPosition = i_Info.m_Position;
		transform.localRotation = Quaternion.Euler(i_Info.m_Rotation);
		transform.localScale = i_Info.m_Scale;
		SetLayer(transform, i_Parent.gameObject.layer);
	}

	void SetLayer(Transform i_Transform, int i_Layer)
	{
		i_Transform.gameObject.layer = i_Layer;
		foreach (Transform l_Child in i_Transform)
		{
			SetLayer(l_Child, i_Layer);
		}
	}

	/// <summary>
	/// Breadth-first, as BrushefireAura.FindBone: a match nearer the root wins, "root" is the root,
	/// "null" is no parent and an unknown name falls back to the root.
	/// </summary>
	Transform FindBone(Transform i_Root, string i_BoneName)
	{
		if (i_BoneName == "root")
		{
			return i_Root;
		}

		if (i_BoneName == "null")
		{
			return null;
		}

		List<Transform> l_Queue = new List<Transform>();
		l_Queue.Add(i_Root);
		while (l_Queue.Count > 0)
		{
			if (l_Queue[0].name == i_BoneName)
			{
				return l_Queue[0];
			}

			for (int i = 0; i < l_Queue[0].childCount; i++)
			{
				l_Queue.Add(l_Queue[0].GetChild(i));
			}

			l_Queue.RemoveAt(0);
		}

		return i_Root;
	}
}
