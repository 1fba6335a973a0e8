using UnityEngine;

/// <summary>
/// Inspector only: a string field holding a parameter name of the object's Animator, or of the
/// Animator in the named field.
/// </summary>
public class AnimatorParameterAttribute : PropertyAttribute
{
	public string m_AnimatorField;

	public AnimatorParameterAttribute()
	{
	}

	public AnimatorParameterAttribute(string i_AnimatorField)
	{
		m_AnimatorField = i_AnimatorField;
	}
}
