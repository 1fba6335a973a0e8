using UnityEngine;

/// <summary>
/// Inspector only: a string field chosen from the project's tags.
/// </summary>
public class TagAttribute : PropertyAttribute
{
}
