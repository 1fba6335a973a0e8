/*
 * Keeps this object at the dragon's position every LateUpdate. While in the Fashion state it is
 * turned to 180 degrees about Y, and to 0 otherwise.
 */
using UnityEngine;

public class FollowDragon : MonoBehaviour
{
	Transform m_Transform;
	Transform m_Target;

	void Awake( )
	{
		m_Transform = transform;
		m_Target = Singleton<Dragon>.Instance.transform;
		Singleton<Gameflow>.Instance.RegisterCallbackAnyState( ChangedState );
	}

	void Start()
	{
		// When Fashion is already current, Start replays its enter callback so the turn applies at
		// once.
		if( Singleton<Gameflow>.Instance.CurrentState == Gameflow.GameState.Fashion )
		{
			ChangedState( Gameflow.GameState.Fashion, Gameflow.CallbackType.Enter );
		}
	}

	void OnDestroy()
	{
		// Gameflow may already be gone during teardown, and then unregistering is skipped.
		if( Singleton<Gameflow>.Exists() )
		{
			Singleton<Gameflow>.Instance.UnregisterCallbackAnyState( ChangedState );
		}
	}

	void LateUpdate( )
	{
		m_Transform.position = m_Target.position;
	}

	void ChangedState( Gameflow.GameState _state, Gameflow.CallbackType _type )
	{
		if( _type == Gameflow.CallbackType.Enter )
		{
			if( _state == Gameflow.GameState.Fashion )
			{
				Vector3 rot = m_Transform.localEulerAngles;
				rot.y = 180;
				m_Transform.localEulerAngles = rot;
			}
			else
			{
				Vector3 rot = m_Transform.localEulerAngles;
				rot.y = 0;
				m_Transform.localEulerAngles = rot;
			}
		}
	}
}
