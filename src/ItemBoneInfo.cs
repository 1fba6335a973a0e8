using UnityEngine;

/// <summary>
/// Where an item sits on a dragon: the bone found by name ("root" is the root itself, "null" no
/// parent) and the local offset, rotation and scale under it.
/// </summary>
[System.Serializable]
public class ItemBoneInfo
{
	public string m_BoneName = "root";
	public Vector3 m_Position = Vector3.zero;
	public Vector3 m_Rotation = Vector3.zero;
	public Vector3 m_Scale = Vector3.one;
}
