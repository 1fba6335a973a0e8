using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Object pools keyed by prefab name. Instances are named after their key; a pooled one is
/// inactive (where PoolObject found it: callers pool children while walking them by index), a
/// handed out one is a scene root until PoolObject takes it back.
/// </summary>
public class PoolManager : Singleton<PoolManager>
{
	// Prefabs set in the scene, registered under their names; ResourcesAsset.Pool adds more.
	public List<GameObject> m_Prefabs = new List<GameObject>();

	private Dictionary<string, GameObject> m_Registered = new Dictionary<string, GameObject>();
	private Dictionary<string, List<GameObject>> m_Pooled = new Dictionary<string, List<GameObject>>();

	public override void Awake()
	{
		base.Awake();

		foreach(GameObject l_Prefab in m_Prefabs)
		{
			if(l_Prefab != null)
			{
				m_Registered[l_Prefab.name] = l_Prefab;
			}
		}
	}

	public void AddPool(string i_Name, GameObject i_Prefab, int i_Count)
	{
		m_Registered[i_Name] = i_Prefab;
		for(int l_I = 0; l_I < i_Count; ++l_I)
		{
			GameObject l_Object = Create(i_Name);
			l_Object.transform.SetParent(transform);
			Store(l_Object);
		}
	}

	/// <summary>
	/// An instance of that name, from the pool or else new (unless i_OnlyPooled); null for a name
	/// nobody registered.
	/// </summary>
	public GameObject GetObjectForType(string i_Name, bool i_OnlyPooled = false)
	{
		GameObject l_Object = Take(i_Name, i_OnlyPooled);
		if(l_Object != null)
		{
			l_Object.SendMessage("PoolOnStart", null, SendMessageOptions.DontRequireReceiver);
		}
		return l_Object;
	}

	public GameObject GetObjectForType(string i_Name, Vector3 i_Position, Quaternion i_Rotation)
	{
		GameObject l_Object = Take(i_Name, false);
		if(l_Object != null)
		{
			l_Object.transform.position = i_Position;
			l_Object.transform.rotation = i_Rotation;
			l_Object.SendMessage("PoolOnStart", null, SendMessageOptions.DontRequireReceiver);
		}
		return l_Object;
	}

	public void PoolObject(GameObject i_Object)
	{
		i_Object.SendMessage("PoolOnDestroy", null, SendMessageOptions.DontRequireReceiver);
		Store(i_Object);
	}

	private GameObject Take(string i_Name, bool i_OnlyPooled)
	{
		List<GameObject> l_Pool;
		if(m_Pooled.TryGetValue(i_Name, out l_Pool))
		{
			// A pooled object may have been destroyed meanwhile.
			l_Pool.RemoveAll(l_Object => l_Object == null);
			if(l_Pool.Count > 0)
			{
				GameObject l_Object = l_Pool[0];
				l_Pool.RemoveAt(0);
				l_Object.transform.SetParent(null);
				l_Object.SetActive(true);
				return l_Object;
			}
		}

		if(i_OnlyPooled)
		{
			return null;
		}
		if(!m_Registered.ContainsKey(i_Name))
		{
			Debug.LogWarning("PoolManager: no prefab registered as " + i_Name);
			return null;
		}
		return Create(i_Name);
	}

	private GameObject Create(string i_Name)
	{
		GameObject l_Object = Instantiate(m_Registered[i_Name]);
		l_Object.name = i_Name;
		return l_Object;
	}

	private void Store(GameObject i_Object)
	{
		i_Object.SetActive(false);

		List<GameObject> l_Pool;
		if(!m_Pooled.TryGetValue(i_Object.name, out l_Pool))
		{
			l_Pool = new List<GameObject>();
			m_Pooled[i_Object.name] = l_Pool;
		}
		if(!l_Pool.Contains(i_Object))
		{
			l_Pool.Add(i_Object);
		}
	}
}
