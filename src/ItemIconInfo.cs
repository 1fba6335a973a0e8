using UnityEngine;

/// <summary>
/// Local offset, rotation and scale of an item shown as an icon under a UI holder.
/// </summary>
[System.Serializable]
public class ItemIconInfo
{
	public Vector3 m_Position = Vector3.zero;
	public Vector3 m_Rotation = Vector3.zero;
	public Vector3 m_Scale = Vector3.one;
}
