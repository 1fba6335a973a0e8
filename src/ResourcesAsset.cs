using System;
using UnityEngine;

/// <summary>
/// A serialized path to an asset under Resources (e.g. "Dragons/Braebyrn"), loaded when asked.
/// </summary>
[Serializable]
public class ResourcesAsset
{
	[SerializeField]
	private string m_Path = string.Empty;

	public ResourcesAsset()
	{
	}

	public ResourcesAsset(ResourcesAsset i_Other)
	{
		m_Path = i_Other.m_Path;
	}

	/// <summary>
	/// Empty when nothing is assigned.
	/// </summary>
	public string GetPath()
	{
		return m_Path;
	}

	/// <summary>
	/// The last path segment: the prefab's name and its PoolManager key.
	/// </summary>
	public string GetName()
	{
		return m_Path.Substring(m_Path.LastIndexOf('/') + 1);
	}

	public T Load<T>() where T : UnityEngine.Object
	{
		return Resources.Load<T>(m_Path);
	}

	public GameObject Instantiate()
	{
		return UnityEngine.Object.Instantiate(Load<GameObject>());
	}

	/// <summary>
	/// Puts i_Count inactive instances in the PoolManager under GetName().
	/// </summary>
	public void Pool(int i_Count)
	{
		Singleton<PoolManager>.Instance.AddPool(GetName(), Load<GameObject>(), i_Count);
	}
}
