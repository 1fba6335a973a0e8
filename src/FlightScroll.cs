/*
 * Scrolls every descendant transform left at a rate scaled by FlightGame's speed ratio. Once the
 * leftmost passes m_Limit, it is moved to the far right. Awake sorts the list by x, and each
 * recycle moves the first entry to the end, so the list stays ordered.
 */
using System.Collections.Generic;
using UnityEngine;

public class FlightScroll : MonoBehaviour
{	
	// Set in Editor
	public float m_Speed = 5.0f;
	public float m_Limit = -10.0f;
	public bool m_RandomSpawnDist = true;
	public float m_MinSpawnDist = 1.0f;
	public float m_MaxSpawnDist = 1.5f;

	// Local cache and Private
	List<Transform> m_Children;

	void Awake ()
	{
		m_Children = new List<Transform>();
		
		Transform[] l_Children = GetComponentsInChildren<Transform>();
		
		foreach(Transform l_Trans in l_Children)
		{
			if(l_Trans != transform)
			{
				m_Children.Add(l_Trans);
			}
		}
		
		m_Children.Sort(OrderChildren);
	}

	int OrderChildren (Transform i_A, Transform i_B)
	{
		// The difference is scaled by 1000 before truncation, so positions closer than 0.001
		// compare as equal.
		return (int)((i_A.position.x - i_B.position.x) * 1000);
	}

	void Update ()
	{
		float l_Movement = m_Speed * Time.deltaTime * Singleton<FlightGame>.Instance.CurrentSpeedRatio();

		foreach(Transform l_Trans in m_Children)
		{
			l_Trans.position -= Vector3.right * l_Movement;
		}

		if(m_Children[0].localPosition.x < m_Limit)
		{
			Transform l_Transform = m_Children[0];

			Vector3 l_Pos = l_Transform.position;

			float l_Dist = m_RandomSpawnDist ? Random.Range(m_MinSpawnDist, m_MaxSpawnDist) : m_MinSpawnDist;

			// A last item at x 12 with a distance of 1.2 puts the recycled one at 13.2. At most
			// one item recycles per frame.
			l_Pos.x = m_Children[m_Children.Count - 1].position.x + l_Dist;

			l_Transform.position = l_Pos;

			m_Children.RemoveAt(0);
			m_Children.Add(l_Transform);
		}
	}
}
