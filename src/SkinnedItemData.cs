/*
 * Stores a skinned mesh's bone names in renderer order, then rebuilds that bone array by name from
 * another skeleton.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkinnedItemData : MonoBehaviour
{
	// Set in Editor
	public List<string> m_SkinnedBones = new List<string>();

	#region Pet equipping

	public void AddInRoot (Transform i_Root, List<Transform> i_AllBones)
	{
		SkinnedMeshRenderer l_Renderer = GetComponent<SkinnedMeshRenderer>();
		if(l_Renderer != null)
		{
			Transform[] l_Bones = new Transform[m_SkinnedBones.Count];
			
			foreach(Transform l_Tr in i_AllBones)
			{
				// Each bone fills the slot for its name. Names with no matching bone stay null,
				// and a later bone with the same name overwrites an earlier one.
				int l_Index = m_SkinnedBones.IndexOf(l_Tr.name);
				if(l_Index != -1)
				{
					l_Bones[l_Index] = l_Tr;
				}
			}
			
			l_Renderer.bones = l_Bones;
			l_Renderer.rootBone = i_Root;
		}
		transform.SetParent(i_Root.parent);
	}

	public void UpdateBones (SkinnedMeshRenderer i_Mesh)
	{
		m_SkinnedBones.Clear();

		foreach(Transform l_Tr in i_Mesh.bones)
		{
			m_SkinnedBones.Add(l_Tr.name);
		}
	}

	#endregion
}
