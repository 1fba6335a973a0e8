using UnityEngine;

/// <summary>
/// References of the Adventure scene. m_CamPopups holds the art the adventure popups show; it is
/// visible only while a popup shows it.
/// </summary>
public class AdventureRefs : Singleton<AdventureRefs>
{
	public GameObject m_CamPopups;

	/// <summary>
	/// Coming from the selector, the current dragon was destroyed with the menu: it is spawned again
	/// so the map markers can hold it.
	/// </summary>
	public void OpenAdventure()
	{
		m_CamPopups.SetActive(false);
		Singleton<DragonManager>.Instance.SpawnDragon();
	}

	public void CloseAdventure()
	{
		m_CamPopups.SetActive(false);
	}
}
