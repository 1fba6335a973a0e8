using UnityEngine;

/// <summary>
/// One registered instance per type. Instance falls back to one found in the scene, then to a new
/// object carrying T.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T m_Instance;
	private static bool m_Destroyed;

	/// <summary>
	/// Set before base.Awake() by subclasses that live across scene loads.
	/// </summary>
	public bool m_DontDestroyOnLoad = false;

	public static T Instance
	{
		get
		{
			if(m_Instance == null)
			{
				m_Instance = FindObjectOfType<T>();
				if(m_Instance == null)
				{
					m_Instance = new GameObject(typeof(T).Name).AddComponent<T>();
				}
			}
			return m_Instance;
		}
	}

	public static bool Exists()
	{
		return m_Instance != null;
	}

	/// <summary>
	/// True once the registered instance was destroyed, until a new one registers.
	/// </summary>
	public static bool IsDestroyed()
	{
		return m_Destroyed;
	}

	public virtual void Awake()
	{
		// A kept instance stays when a scene brings another one: the newcomer goes.
		if(m_Instance != null && !ReferenceEquals(m_Instance, this) && (m_Instance as Singleton<T>).m_DontDestroyOnLoad)
		{
			Destroy(gameObject);
			return;
		}

		m_Instance = this as T;
		m_Destroyed = false;

		if(m_DontDestroyOnLoad)
		{
			DontDestroyOnLoad(gameObject);
		}
	}

	public virtual void OnDestroy()
	{
		if(ReferenceEquals(m_Instance, this))
		{
			m_Instance = null;
			m_Destroyed = true;
		}
	}
}
