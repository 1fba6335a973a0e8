using System.Collections.Generic;

/// <summary>
/// Input locks by kind; a lock holds until ClearAll.
/// </summary>
public static class LockInput
{
	public enum LockType
	{
		Gameplay,
	}

	private static HashSet<LockType> m_Locks = new HashSet<LockType>();

	public static void AddLock(LockType i_Type)
	{
		m_Locks.Add(i_Type);
	}

	public static void ClearAll()
	{
		m_Locks.Clear();
	}

	public static bool AvailableTo(LockType i_Type)
	{
		return !m_Locks.Contains(i_Type);
	}
}
