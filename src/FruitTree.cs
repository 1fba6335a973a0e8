/*
 * Holds settings and effects for the fruits below it. Awake replaces the eat and appear prefabs
 * with scene instances parked 1000 units to the right, and gives each child Fruit its own FruitFX
 * copy.
 */
using UnityEngine;

public class FruitTree : MonoBehaviour
{
	[Header("Prefabs")]
	public GameObject m_EatFX;
	public GameObject m_AppearFX;
	public FruitFX m_FruitFX;

	public float m_FruitRespawnTime = 20.0f;

	/// <summary>
	/// Offset from the dragon position where Fruit.SetPosition places a fruit being eaten.
	/// </summary>
	public Vector3 m_EatOffset = new Vector3(0.1f, 0.35f, 0.4f);

	void Awake()
	{
		m_EatFX = GameObject.Instantiate(m_EatFX);
		m_EatFX.transform.position = Vector3.right * 1000.0f;
		m_AppearFX = GameObject.Instantiate(m_AppearFX);
		m_AppearFX.transform.position = Vector3.right * 1000.0f;

		if (m_FruitFX != null)
		{
			Fruit[] l_fruits = GetComponentsInChildren<Fruit>();

			foreach (Fruit l_fruit in l_fruits)
			{
				l_fruit.SetFX(Instantiate(m_FruitFX));
			}
		}
	}
}
