using UnityEngine;

/// <summary>
/// Adventure state of a dragon (bound by Dragon through its type name, so keep the name). It puts
/// the dragon on the adventure map or over the marker of its ongoing adventure. The live dragon
/// carries it next to its other states; m_PrefabAdventure copies stand in for the other dragons.
/// </summary>
public class AdventureDragon : BaseDragon
{
	[AnimatorParameter]
	public string m_MapIdle;

	public void AddInMap(Transform i_Parent, DragonID i_ID)
	{
		Attach(i_Parent);
		AddInMapIdle();
	}

	public void AddInMapIdle()
	{
		if (m_Animator != null)
		{
			m_Animator.SetTrigger(m_MapIdle);
		}
	}

	public void RemoveFromMap()
	{
		Detach();
	}

	public void AddOverIndicator(Transform i_Parent, DragonID i_ID)
	{
		Attach(i_Parent);
	}

	public void RemoveFromIndicator()
	{
		Detach();
	}

	public void SetLayer(int i_Layer)
	{
		foreach (Transform l_Child in GetComponentsInChildren<Transform>())
		{
			l_Child.gameObject.layer = i_Layer;
		}
	}

	void Attach(Transform i_Parent)
	{
		gameObject.SetActive(true);
		transform.SetParent(i_Parent, false);
		transform.localPosition = Vector3.zero;
		transform.localRotation = Quaternion.identity;
	}

	/// <summary>
	/// Back to a root kept across scenes and parked off-screen, as Dragon does for no state. A map
	/// closed while the live dragon is still on it takes the dragon along; the next Nurture or
	/// adventure map spawns it again.
	/// </summary>
	void Detach()
	{
		transform.SetParent(null);
		DontDestroyOnLoad(gameObject);
		transform.position = Vector3.right * 1000f;
	}
}
