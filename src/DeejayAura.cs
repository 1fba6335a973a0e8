/*
 * Each time the Nurture state is entered, the trail is hidden and then shown again three seconds
 * later.
 */
using UnityEngine;


public class DeejayAura : MonoBehaviour {

	public GameObject m_Trail;

	// Use this for initialization
	void Start () 
	{
		Singleton<Gameflow>.Instance.RegisterCallback ( Gameflow.GameState.Nurture, Gameflow.CallbackType.Enter, Init );
	}

	void OnDestroy()
	{	

		Singleton<Gameflow>.Instance.UnregisterCallback(Gameflow.GameState.Nurture,Gameflow.CallbackType.Enter, Init);
	}

	void Init()
	{
		if(m_Trail != null)
		{
			m_Trail.SetActive(false);
		}
		// Invoke finds Activate by its name, so renaming that method stops the trail from
		// reappearing.
		Invoke("Activate", 3f);
	}

	void Activate()
	{
		if(m_Trail != null)
		{
			m_Trail.SetActive(true);
		}
	}

	// Update is called once per frame
	void Update () 
	{
	
	}
}
