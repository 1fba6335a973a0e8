/*
 * Spins a flight gem about its up axis at m_RotateSpeed degrees per second. Init gives each gem a
 * starting angle based on its x.
 */
using UnityEngine;

public class FlightGem : MonoBehaviour
{
	// Set in Editor
	public float m_RotateSpeed = 5.0f;
	public float m_RotationOffset = 0.05f;

	// Local cache and private
	static FlightGem m_LastAdded = null;
	Transform m_Player = null;
	Transform m_Transform = null;

	void Awake ()
	{
		m_Transform = transform;

		m_Player = Singleton<Dragon>.Instance.transform;
	}

	public void Init ()
	{
		// With the dragon at x 0 and a gem 40 units ahead, the angle is 40 × 0.05 = 2 degrees.
		float l_Angle = Singleton<FlightGame>.Instance.DragonPosition() + (m_Transform.position.x - m_Player.position.x);
		m_Transform.localRotation = Quaternion.Euler (0.0f, l_Angle * m_RotationOffset, 0.0f);
	}

	void Update ()
	{
		m_Transform.Rotate(Vector3.up, m_RotateSpeed * Time.deltaTime);

	}
}
