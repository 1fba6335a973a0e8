/*
 * Handles one segment of the flight course, whose child transforms act as spawn markers. Awake
 * records those children once. Init hangs a pooled gem or cloud on each marker the dragon can
 * still reach before time runs out. PoolOnDestroy returns grandchildren tagged as gems or clouds
 * to the pool.
 */
using System.Collections.Generic;
using UnityEngine;

public class FlightChunk : MonoBehaviour
{
	// Set in Editor
	public Vector2 m_Bounds = new Vector2 (10.0f, 10.0f);

	// Private
	static float m_DragonPos = Mathf.NegativeInfinity;
	List<Transform> m_Children = new List<Transform>();

	void Awake ()
	{
		for(int l_A = 0; l_A < transform.childCount; ++l_A)
		{
			m_Children.Add(transform.GetChild(l_A));
		}
	}

	public void Init ()
	{
		float l_Speed = Singleton<FlightGame>.Instance.CurrentSpeed();
		for(int l_A = 0; l_A < m_Children.Count; ++l_A)
		{
			// This is the number of seconds until the dragon reaches the marker at the current
			// speed. A marker 60 units ahead at speed 15 is 4 s away, so it is filled only if more
			// than 4 s of play remain.
			float l_TimeToChild = (m_Children[l_A].position.x - Singleton<FlightGame>.Instance.DragonPosition()) / l_Speed;
			
			if(l_TimeToChild < Singleton<FlightGame>.Instance.GetTimeLeft())
			{
				if(m_Children[l_A].CompareTag(Singleton<FlightGame>.Instance.m_CollectableTag))
				{
					GameObject l_Go = Singleton<PoolManager>.Instance.GetObjectForType("Flight_Gem", false);
					l_Go.transform.SetParent(m_Children[l_A]);
					l_Go.transform.localPosition = Vector3.zero;
					l_Go.GetComponent<FlightGem>().Init();
				}
				else if(m_Children[l_A].CompareTag(Singleton<FlightGame>.Instance.m_CloudTag))
				{
					// The integer Random.Range excludes its upper bound, so l_Id is 0 or 1 and the
					// pool name is Flight_Cloud_01 or Flight_Cloud_02.
					int l_Id = Random.Range(0, 2);
					string l_Pool = "Flight_Cloud_" + (l_Id + 1).ToString("00");

					GameObject l_Go = Singleton<PoolManager>.Instance.GetObjectForType(l_Pool, false);
					l_Go.transform.SetParent(m_Children[l_A]);
					l_Go.transform.localPosition = Vector3.zero;
					l_Go.transform.localRotation = Quaternion.identity;
					l_Go.transform.localScale = Vector3.one;
				}
			}
		}
	}

	void PoolOnStart ()
	{
		if(m_DragonPos == Mathf.NegativeInfinity)
		{
			m_DragonPos = FindObjectOfType<FlightDragon>().transform.position.x - 5.0f;
		}
	}
	
	void PoolOnDestroy ()
	{
		for(int l_A = 0; l_A < m_Children.Count; ++l_A)
		{
			for(int l_B = 0; l_B < m_Children[l_A].childCount; ++l_B)
			{
				if(m_Children[l_A].GetChild(l_B).CompareTag(Singleton<FlightGame>.Instance.m_CollectableTag))
				{
					Singleton<PoolManager>.Instance.PoolObject(m_Children[l_A].GetChild(l_B).gameObject);
				}
				else if(m_Children[l_A].GetChild(l_B).CompareTag(Singleton<FlightGame>.Instance.m_CloudTag))
				{
					Singleton<PoolManager>.Instance.PoolObject(m_Children[l_A].GetChild(l_B).gameObject);
				}
			}
		}
	}
	

	
	/// <summary>
	/// The red box shows m_Bounds around the chunk. Each child is then drawn in its own space: a
	/// red sphere for Collectable-tagged markers and a blue box for the rest.
	/// </summary>
	void OnDrawGizmos ()
	{
		Gizmos.color = Color.red;
		Gizmos.DrawWireCube(transform.position, m_Bounds);

		foreach(Transform l_Tr in transform)
		{
			if(l_Tr.tag == "Collectable")
			{
				Gizmos.color = Color.red;
				Gizmos.matrix = l_Tr.localToWorldMatrix;
				Gizmos.DrawWireSphere(Vector3.zero, 0.25f);
			}
			else
			{
				Gizmos.color = Color.blue;
				Gizmos.matrix = l_Tr.localToWorldMatrix;
				Gizmos.DrawWireCube(Vector3.zero, new Vector3(1.0f, 0.5f, 0.5f));
			}
		}
	}
}
