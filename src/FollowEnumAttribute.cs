using UnityEngine;

/// <summary>
/// Inspector only: an array whose elements are labelled with the enum's value names, shifted by
/// i_Offset.
/// </summary>
public class FollowEnumAttribute : PropertyAttribute
{
	public System.Type m_EnumType;
	public int m_Offset;

	public FollowEnumAttribute(System.Type i_EnumType, int i_Offset = 0)
	{
		m_EnumType = i_EnumType;
		m_Offset = i_Offset;
	}
}
