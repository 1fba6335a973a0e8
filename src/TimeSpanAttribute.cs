using UnityEngine;

/// <summary>
/// Inspector only: a long field of ticks edited in the units given.
/// </summary>
public class TimeSpanAttribute : PropertyAttribute
{
	[System.Flags]
	public enum Value
	{
		Days = 1,
		Hours = 2,
		Minutes = 4,
		Seconds = 8,
	}

	public Value m_Units;

	public TimeSpanAttribute(Value i_Units)
	{
		m_Units = i_Units;
	}
}
