/*
 * Keeps an aura at a fixed height and upright rotation under its moving parent, and attaches it to
 * a pelvis bone. A game-state Enter callback locks it again at its current height, and any other
 * callback type releases it.
 */
using UnityEngine;
using System.Collections.Generic;

public class BrushefireAura : MonoBehaviour {

	float m_StartY;
	Quaternion m_StartRotation;
	bool m_Locked;

	// Use this for initialization
	void Start () {
		Singleton<Gameflow>.Instance.RegisterCallbackAnyState(ChangeScene);

		// Lock runs before AddInBone, so the height is captured from the pose the object has
		// before it is attached.
		Lock();
		GetComponent<FashionItemAura>().AddInBone(FindBone(transform.parent, "j_quadPelvis"));
	}
	
	void LateUpdate () {
		if(m_Locked) 
		{
			// Only x and z follow the parent. While locked, y stays at m_StartY and the rotation
			// stays at the identity that Lock sets.
			transform.position = new Vector3(transform.parent.position.x, m_StartY, transform.parent.position.z);
			transform.rotation = m_StartRotation;
		}
	}

	void OnDestroy() 
	{
		if(Singleton<Gameflow>.Exists())
		{
			Singleton<Gameflow>.Instance.UnregisterCallbackAnyState(ChangeScene);
		}
	}

	void Lock()
	{
		m_Locked = true;
		m_StartY = transform.position.y;
		m_StartRotation = new Quaternion(0,0,0,1f);
	}

	void ChangeScene(Gameflow.GameState i_State, Gameflow.CallbackType i_Type)
	{
		if(i_Type == Gameflow.CallbackType.Enter)
		{
			Lock();
		}
		else
		{
			m_Locked = false;
			m_StartRotation = transform.rotation;
		}
	}

	protected Transform FindBone( Transform i_Root, string i_BoneName )
	{
		// This is a breadth-first search by name. "root" and "null" return early, and a name that
		// is never found falls back to i_Root rather than null.
		if(i_BoneName == "root")
		return i_Root;

		if( i_BoneName == "null" )
		return null;

		List< Transform > boneQueue = new List< Transform >();
		boneQueue.Add( i_Root );

		while( boneQueue.Count > 0 )
		{
			if( boneQueue[0].name == i_BoneName )
				return boneQueue[0];

			for( int i = 0; i < boneQueue[0].childCount; i++ )
			{
				boneQueue.Add( boneQueue[0].GetChild(i) );
			}

			boneQueue.RemoveAt( 0 );
		}

		return i_Root;
	}

}
