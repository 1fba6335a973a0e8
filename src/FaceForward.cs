/*
 * Each frame forces this object to face world +Z, whatever its parent does.
 */
using UnityEngine;

public class FaceForward : MonoBehaviour
{
	Transform m_Transform;

	void Awake( )
	{
		m_Transform = transform;
	}

	void Update( )
	{
		m_Transform.forward = Vector3.forward;
	}
}
