/*
 * Turns this object each frame to face the main camera around the vertical axis only, because the
 * height difference is zeroed.
 */
using UnityEngine;

public class EggExtra : MonoBehaviour
{
	Transform m_Transform;
	Transform m_CamTransform;
	
	void Start( )
	{
		m_Transform = transform;
		m_CamTransform = Camera.main.transform;
	}

	public void Update( )
	{
		Vector3 newDirection = m_CamTransform.position - m_Transform.position;
		newDirection.y = 0f;
		Quaternion newRotation = Quaternion.LookRotation( newDirection, Vector3.up );
		m_Transform.rotation = newRotation;
	}
}
