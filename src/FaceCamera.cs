/*
 * Copies the camera's rotation onto the listed objects, or onto this object when the list is
 * empty, using Camera.main if no camera is set.
 */
using UnityEngine;

public class FaceCamera : MonoBehaviour {

	public Camera m_Camera;
	public GameObject[] m_GameObjects;
	public void LookAtCamera()
	{
		if(m_Camera == null)
		{
			m_Camera = Camera.main;
		}

		if(m_GameObjects.Length > 0 )
		{
			foreach(GameObject l_Target in m_GameObjects)
			{
				l_Target.transform.rotation = m_Camera.transform.rotation;
			}
		}
		else
		{
			transform.rotation = m_Camera.transform.rotation;
		}
	}
	
}
