/*
 * Gives each cloud sprite a random sorting order from 0 to 9999 that no other live cloud holds,
 * and frees that order when the cloud is destroyed.
 */
using System.Collections.Generic;
using UnityEngine;

public class FlightCloud : MonoBehaviour
{
	public SpriteRenderer m_Sprite = null;

	private static List<int> m_UsedLayers = new List<int>();
	
	void Awake ()
	{
		int l_Layer = -1;

		do
		{
			l_Layer = Random.Range(0, 10000);
		} while(m_UsedLayers.Contains(l_Layer));

		m_UsedLayers.Add(l_Layer);
		m_Sprite.sortingOrder = l_Layer;
	}

	void OnDestroy ()
	{
		if(m_UsedLayers.Count > 0)
		{
			m_UsedLayers.Remove(m_Sprite.sortingOrder);
		}
	}
}
