using UnityEngine;

/// <summary>
/// Inspector only: a string field holding a value name of the enum.
/// </summary>
public class EnumAttribute : PropertyAttribute
{
	public System.Type m_EnumType;

	public EnumAttribute(System.Type i_EnumType)
	{
		m_EnumType = i_EnumType;
	}
}
