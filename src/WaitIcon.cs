/*
 * Spins this object about its local z axis at 70 degrees per second, in the negative direction.
 */
using UnityEngine;

public class WaitIcon : MonoBehaviour 
{
	private const float m_Speed = -70;

	private void Update () 
	{
		transform.Rotate(Vector3.forward * Time.deltaTime* m_Speed);
	}
}
