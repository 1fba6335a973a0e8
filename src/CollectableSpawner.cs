/*
 * Throws gems or orbs from a point near this object onto random spots around the dragon and tracks
 * the pieces that are still live. Spawn turns a total value into a piece count and starts
 * SpawnRoutine, which releases the pieces one at a time with short random delays and splits the
 * value among them. Each piece comes from the pool and is launched toward a landing spot that
 * keeps clear of other pieces and of the dragon's x position. It is then registered both in this
 * spawner's list and in a static list shared by every spawner. Pieces leave both lists when their
 * flight starts; on leaving Nurture or quitting, the rest are collected instantly.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DRAVATRO_Audio;

public class CollectableSpawner : MonoBehaviour
{
	public bool m_RestrictInDragonBounds = true;
	public Vector3 m_SpawnStart;
	public float m_MinSpawnAngle = 15.0f;
	public float m_MaxSpawnAngle = 25.0f;

	private Transform m_Transform;
	private List<Collectable> m_Collectables = new List<Collectable>();
	/// <summary>
	/// Landing area relative to the dragon: x from -1.25 to 1.25, z from -1.0 to 0.6, and zero
	/// height, so y never varies.
	/// </summary>
	private static Bounds m_DragonBounds = new Bounds (new Vector3 (0.0f, 0.0f, -0.2f), new Vector3(2.5f, 0.0f, 1.6f));
	/// <summary>
	/// Static, so spacing checks see pieces from every spawner.
	/// </summary>
	private static List<Collectable> m_AllCollectables = new List<Collectable>();

	void  Start()
	{
		m_Transform = transform;
		// ExitNurture runs on leaving Nurture; OnDestroy removes the callback.
		Singleton<Gameflow>.Instance.RegisterCallback( Gameflow.GameState.Nurture, Gameflow.CallbackType.Exit, ExitNurture );
	}

	void OnDestroy()
	{
		if( Gameflow.Exists() )
		{
			Gameflow.Instance.UnregisterCallback( Gameflow.GameState.Nurture, Gameflow.CallbackType.Exit, ExitNurture );
		}
	}

	void Update() 
	{
		// Keys C and V spawn 50 gems or 25 orbs.
		if(Input.GetKeyDown(KeyCode.C))
			Spawn(Collectable.Type.Gem, 50);
		if(Input.GetKeyDown(KeyCode.V))
			Spawn(Collectable.Type.Orb, 25);
	}

	void ExitNurture()
	{
		foreach( Collectable l_collectable in m_Collectables )
		{
			// Collect(true) goes straight to FinishCollect without RemoveCollectable, so the list
			// is not modified during this foreach.
			l_collectable.Collect(true);
		}

		m_Collectables.Clear ();
		m_AllCollectables.Clear ();
	}

	void OnApplicationQuit()
	{
		foreach( Collectable l_collectable in m_Collectables )
		{
			l_collectable.Collect(true);
		}

		m_Collectables.Clear ();
		m_AllCollectables.Clear ();
	}
	
	public void Spawn( Collectable.Type i_Type, int i_Value )
	{
		if (gameObject.activeSelf)
		{
			int l_nb = Singleton<AssetRefs>.Instance.GetOrbCount (i_Value);
			if (i_Type == Collectable.Type.Gem)
			{
				l_nb = Singleton<AssetRefs>.Instance.GetGemCount (i_Value);
			}

			// Capped at the value so each piece is worth at least 1: a value of 3 with a count of
			// 5 gives 3 pieces of 1.
			l_nb = Mathf.Min (l_nb, i_Value);

			StartCoroutine (SpawnRoutine (i_Type, i_Value, l_nb));

			if( i_Type == Collectable.Type.Orb )
			{
				// The tutorial is told at once, while the pieces are still appearing over the next
				// fractions of a second.
				Singleton<TutorialManager>.Instance.ActionCompleted(TutorialAction.OrbsSpawned);
			}
		}
	}

	IEnumerator SpawnRoutine( Collectable.Type i_Type, int i_Value, int i_Nb )
	{
		switch( i_Type )
		{
		case Collectable.Type.Gem:
			Singleton<AudioManager>.Instance.Play( AudioID_Global.ui_gem_in );
			break;
		case Collectable.Type.Orb:
			Singleton<AudioManager>.Instance.Play( AudioID_Global.ui_orb_in );
			break;
		}

		int l_nbLeft = i_Nb;
		int l_valueLeft = i_Value;

		while (l_nbLeft > 0) 
		{
			// The wait of 0.1–0.3 s also comes before the first piece.
			float l_randomTime = Random.Range(0.1f, 0.3f);
			yield return new WaitForSeconds(l_randomTime);

			// Integer split of what is left; the remainders go to later pieces. A value of 50 in 3
			// pieces gives 16, then 34/2 = 17, then 17.
			int l_value = l_valueLeft / l_nbLeft;

			SpawnCollectable( i_Type, l_value );

			l_valueLeft -= l_value;
			l_nbLeft --;
		}
	}

	void SpawnCollectable( Collectable.Type i_Type, int i_Value )
	{
		GameObject l_collectable = null;

		switch (i_Type) 
		{
		case Collectable.Type.Gem:
			l_collectable = Singleton<PoolManager>.Instance.GetObjectForType ("Nurture_Gem", false);
			break;
		case Collectable.Type.Orb:
			l_collectable = Singleton<PoolManager>.Instance.GetObjectForType ("Nurture_Orb", false);
			break;
		}

		if (l_collectable != null) 
		{
			l_collectable.transform.position = m_SpawnStart + m_Transform.position;
			Vector3 l_origin = l_collectable.transform.position;
			Vector3 l_target = Vector3.one;
			bool l_target_found = false;
			int l_safe = 0;
			// Draws spots until CanUseTarget accepts one; after 100 tries the last spot is used
			// anyway, so the loop always ends.
			while( !l_target_found )
			{
				l_safe++;
				l_target = RandomTarget();
				if( CanUseTarget( l_target ) || l_safe == 100 )
				{
					l_target_found = true;
				}
			}

			// Peak height 0.2–0.5 above the spawn point, passed to ProjectileMath along with both
			// ends of the arc.
			float l_targetYOffset = Random.Range(0.2f, 0.5f);
			float l_targetY = l_origin.y + l_targetYOffset;
		
			Vector3 l_velocity = ProjectileMath.GetVelocityFromHeight(l_origin, l_target, l_targetY, new Vector3());
			l_collectable.GetComponent<Rigidbody> ().AddForce (l_velocity, ForceMode.Impulse);

			Collectable l_col = l_collectable.GetComponent<Collectable> ();
			// SetValues runs after the impulse and puts the piece in None, so it stays airborne
			// until floor contact.
			l_col.SetValues (i_Type, i_Value, this);
			m_Collectables.Add (l_col);
			m_AllCollectables.Add (l_col);
		}
	}

	public void RemoveCollectable( Collectable i_Col )
	{
		m_Collectables.Remove (i_Col);
		m_AllCollectables.Remove (i_Col);
	}

	bool CanUseTarget( Vector3 i_Target )
	{
		// Squared 0.35, so the comparison below can use sqrMagnitude without a square root.
		float l_minDistance = 0.35f * 0.35f;
		
		foreach (Collectable l_col in m_AllCollectables) 
		{
			if( (l_col.GetPosition() - i_Target).sqrMagnitude <= l_minDistance )
			{
				return false;
			}
		}

		float l_minX = 0.5f;
		// Rejects spots within 0.5 in x of the dragon, which leaves two strips: offsets from 0.5
		// to 1.25 on either side.
		if( Mathf.Abs( Singleton<Dragon>.Instance.transform.position.x - i_Target.x ) <= l_minX )
		{
			return false;
		}

		return true;
	}

	Vector3 RandomTarget()
	{
		return RandomBounds (m_DragonBounds) + Singleton<Dragon>.Instance.transform.position;
	}

	Vector3 RandomBounds( Bounds i_Bnd )
	{
		Vector3 l_result = i_Bnd.center;

		l_result.x += Random.Range (-i_Bnd.size.x/2.0f, i_Bnd.size.x/2.0f);
		l_result.y += Random.Range (-i_Bnd.size.y/2.0f, i_Bnd.size.y/2.0f);
		l_result.z += Random.Range (-i_Bnd.size.z/2.0f, i_Bnd.size.z/2.0f);

		return l_result;
	}

	void OnDrawGizmos()
    {
    	Gizmos.color = Color.blue * 0.5f + Color.red * 0.5f;
		// Both shapes are drawn relative to this object, not to the dragon.
		Gizmos.DrawWireSphere (transform.position + m_SpawnStart, 0.2f);
		
		Gizmos.DrawWireCube (m_DragonBounds.center + transform.position, m_DragonBounds.size);
	}
}
