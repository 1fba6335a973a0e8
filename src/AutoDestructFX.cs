/*
 * Finds the particle system with the longest duration under this object, and once it stops being
 * alive, notifies a listener, then deactivates or destroys the object.
 */
using UnityEngine;
using System.Collections.Generic;

public class AutoDestructFX : MonoBehaviour 
{
	public delegate void OnDestruction(GameObject i_FX);

	public bool 		 m_DestroyObject		= false;

	private ParticleSystem m_Destroyer;

	public OnDestruction m_OnDestruction;

	// Use this for initialization
	void Start () 
	{
		float duration = 0f;
		List<ParticleSystem> particles = new List<ParticleSystem>(GetComponentsInChildren<ParticleSystem>());
		for(int i = 0; i < particles.Count; ++i)
		{
			// Strict comparison keeps the first system on ties; with no particle systems,
			// m_Destroyer stays null and Update never removes the object.
			if(particles[i].duration > duration)
			{
				duration = particles[i].duration;
				m_Destroyer = particles[i];
			}
		}
	}
	
	// Update is called once per frame
	void Update()
	{
		if (m_Destroyer != null && !m_Destroyer.IsAlive())
		{
			if(m_OnDestruction != null)
				m_OnDestruction(gameObject);

			if(!m_DestroyObject)
            	gameObject.SetActive(false);
        	else
		    	Destroy(gameObject);
		}	
	}
}
