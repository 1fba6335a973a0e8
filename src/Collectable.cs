/*
 * A pooled gem or orb pickup. CollectableSpawner launches each piece and then calls SetValues. A
 * small state machine drives it: None while the piece is in the air, Ground from its first contact
 * with an object tagged m_FloorTag, and HeadToUI while it flies and shrinks toward the HUD
 * counter. Collect can be triggered by a tap, by a timeout or by the dragon coming near; it plays
 * the effect and sound, unregisters the piece from the spawner and starts the flight.
 * FinishCollect then credits gems or XP, restores the scale and returns the object to the pool.
 * Collect(true) skips the flight and credits the piece at once.
 */
using UnityEngine;
using DRAVATRO_StateMachine;
using DRAVATRO_Audio;

public class Collectable : MonoBehaviour
{
	public FingerInput m_Input;
	[Tag]
	public string m_FloorTag;
	public SpinGem m_SpinObj;

	[Header("In Game Values")]
	public Type m_Type;
	/// <summary>
	/// Seconds of counted ground time before the piece collects itself; m_Timer only advances
	/// outside the tutorial and while gameplay input is available.
	/// </summary>
	public float m_CollectTimer = 30.0f;
	public int m_Value = 1;

	/// <summary>
	/// Makes only the first floor contact switch to Ground; SetValues clears it so a reused pooled
	/// object can land again.
	/// </summary>
	bool m_TouchedFloor;
	float m_Timer;
	/// <summary>
	/// Stored as an offset from the nurture camera position, and UpdateHeadToUI adds the camera
	/// position back each frame, so the destination moves with the camera.
	/// </summary>
	Vector3 m_Target;
	StateMachine m_SM;
	Rigidbody m_Rigidbody;
	CollectableSpawner m_Spawner;
	Transform m_DragonTransform;
	Transform m_NurtureCamera;
	/// <summary>
	/// Flight speed in units per second; EnterHeadToUI overwrites it so the trip takes about half a
	/// second.
	/// </summary>
	float m_CollectSpeed = 15.0f;
	float m_CollectScaleSpeed = 1.0f;

	public enum State
	{
		None,
		Ground,
		HeadToUI
	}

	public enum Type
	{
		Gem,
		Orb
	}

	public Vector3 GetPosition()
	{
		// Unity overloads == for destroyed objects, so a destroyed piece returns zero here instead
		// of reading a dead transform; CanUseTarget calls this on every listed piece.
		if( this != null && !this.Equals(null) )
		{
			return transform.position;
		}

		return Vector3.zero;
	}

	void Awake()
	{
		m_Rigidbody = GetComponent<Rigidbody> ();
		// A tap collects the piece with the full flight and effects.
		m_Input.Down = MouseDown;
		InitStateMachine ();
	}

	void InitStateMachine()
	{
		m_SM = new StateMachine ();
		// None has no callbacks: an airborne piece waits until OnCollisionEnter moves it to
		// Ground.
		m_SM.AddState( (int)State.None );

		m_SM.AddState( (int)State.Ground );
		m_SM.AddCallback( (int)State.Ground, StateMachine.CallbackType.UPDATE, UpdateGround );

		m_SM.AddState( (int)State.HeadToUI );
		m_SM.AddCallback( (int)State.HeadToUI, StateMachine.CallbackType.LOAD, EnterHeadToUI );
		m_SM.AddCallback( (int)State.HeadToUI, StateMachine.CallbackType.UPDATE, UpdateHeadToUI );
	}

	void MouseDown()
	{
		Collect (false);
	}

	void Update()
	{
		m_SM.OnUpdate ();
	}

	void UpdateGround()
	{
		if (!object.Equals(this, null) &&
			Singleton<TutorialManager>.Exists () &&
			m_DragonTransform != null && 
			m_Rigidbody != null)
		{
			if( !Singleton<TutorialManager>.Instance.InTutorial() && 
				LockInput.AvailableTo(LockInput.LockType.Gameplay) )
			{
				// Both checks below can fire in the same frame; the state guard in Collect makes
				// the second one do nothing.
				m_Timer += Time.deltaTime;

				if( m_Timer > m_CollectTimer )
				{
					Collect ();
				}

				// A squared distance below 0.5 means the piece is within about 0.71 units of the
				// dragon's origin.
				if( (transform.position - m_DragonTransform.position).sqrMagnitude < 0.5f )
				{
					Collect ();
				}
			}

			// This runs even during the tutorial: every frame the body sleeps, it gets a one-unit
			// downward impulse, which wakes it again.
			if( m_Rigidbody.IsSleeping() )
			{
				m_Rigidbody.AddForce (Vector3.down, ForceMode.Impulse);
			}
		}
	}

	void EnterHeadToUI()
	{
		if (!object.Equals (this, null) && HUDWindow.Instance != null && HUDWindow.Instance.m_GemCenter != null) 
		{
			Vector3 l_uiTarget = Vector3.zero;

			switch( m_Type )
			{
			case Type.Gem:
				l_uiTarget = HUDWindow.Instance.m_GemCenter.position;
				break;
			case Type.Orb:
				l_uiTarget = HUDWindow.Instance.m_LevelCenter.position;
				break;
			}

			Canvas l_canvas = GameObject.FindObjectOfType<Canvas>();
			if (l_canvas != null && Singleton<NurtureCamera>.Exists ()) 
			{
				// The HUD anchor goes to screen space through the canvas camera, then back to
				// world space through the main camera at depth 1, which gives a point one unit in
				// front of the main camera over the HUD element.
				Vector3 l_screenPos = l_canvas.worldCamera.WorldToScreenPoint (l_uiTarget);
				l_screenPos.z = 1.0f;
				m_Target = Camera.main.ScreenToWorldPoint (l_screenPos);
				m_NurtureCamera = Singleton<NurtureCamera>.Instance.transform;
				
				if (m_NurtureCamera != null) 
				{
					// Distance divided by 0.5 s: a target 6 units away gives 12 units/s. Shrinking
					// by 2.5×deltaTime of the current scale each frame leaves roughly 29% of the
					// size after that half second.
					m_CollectSpeed = (m_Target - transform.position).magnitude / 0.5f;
					m_CollectScaleSpeed = 2.5f;
					m_Target -= m_NurtureCamera.position;

					Rigidbody l_rigidbody = GetComponent<Rigidbody> ();
					if( l_rigidbody != null )
					{
						// Kinematic, so physics does not pull the piece off the scripted path;
						// UpdateHeadToUI clears the flag again on arrival.
						l_rigidbody.isKinematic = true;
					}
				}
			}
		}
	}

	/// <summary>
	/// Fills an empty m_NurtureCamera with the piece's own transform, so the position reads in
	/// UpdateHeadToUI have an object.
	/// </summary>
	void FixUpdateMembers()
	{
		if (!object.Equals (this, null) && this != null)
		{
			if (m_NurtureCamera == null)
			{
				m_NurtureCamera = transform;
			}
		}
	}

	void UpdateHeadToUI()
	{	
		if( !object.Equals(this, null) && HUDWindow.Instance != null )
		{
			FixUpdateMembers();

			Vector3 l_uiTarget = m_Target + m_NurtureCamera.position;

			transform.position = Vector3.MoveTowards (transform.position, l_uiTarget, m_CollectSpeed * Time.deltaTime);
			transform.localScale -= transform.localScale * m_CollectScaleSpeed * Time.deltaTime;

			// Exact equality is reached because MoveTowards returns the target itself once the
			// remaining distance fits in one step.
			if (transform.position == l_uiTarget) 
			{
				FinishCollect();
				Rigidbody l_rigidbody = GetComponent<Rigidbody> ();
				if( l_rigidbody != null )
				{
					l_rigidbody.isKinematic = false;
				}
			}
		}
	}

	void OnCollisionEnter( Collision i_Collision )
	{
		if( i_Collision.collider.CompareTag(m_FloorTag) )
		{
			if( !m_TouchedFloor )
			{
				m_TouchedFloor = true;
				m_SM.SetState( (int)State.Ground );
			}

			if( m_SpinObj != null )
			{
				// Runs on every floor contact, not only the first.
				m_SpinObj.TouchedFloor ();
			}
		}
	}

	// ------------------------------------------------ //

	public void SetValues( Type i_Type, int i_Value, CollectableSpawner i_Spawner )
	{
		m_Type = i_Type;
		m_Value = i_Value;
		m_Spawner = i_Spawner;
		m_Timer = 0.0f;
		m_TouchedFloor = false;
		// Requires the Dragon singleton to exist; SetState(None) below also puts a recycled piece
		// back into its airborne phase.
		m_DragonTransform = Singleton<Dragon>.Instance.transform;
		m_SM.SetState ((int)State.None);
	}

	public bool IsCollected()
	{
		// Returns true in None as well, so a piece that has not landed yet counts as collected.
		return m_SM.CurrentState != (int)State.Ground;
	}

	[InspectorMethod]
	public void Collect(bool i_Instantly = false)
	{
		// A piece already flying to the HUD is collected once: a second tap or the timeout and
		// the dragon in the same frame change nothing.
		if( !object.Equals(this, null) &&
			m_Spawner != null &&
			m_SM.CurrentState != (int)State.HeadToUI )
		{
			FixUpdateMembers();

			if( !i_Instantly )
			{
				GameObject l_collectFX = null;
				
				switch( m_Type )
				{
				case Type.Gem:
					l_collectFX = Singleton<PoolManager>.Instance.GetObjectForType("PickItem_Gem", false);
					Singleton<AudioManager>.Instance.Play( AudioID_Global.ui_gem_pickup );
					break;
				case Type.Orb:
					// The level-up check runs at pickup time, before FinishCollect adds the XP.
					if( Singleton<DragonManager>.Instance.WillCauseLevelUp( m_Value ) )
					{
						Singleton<Dragon>.Instance.StartLevelUp( );
					}

					l_collectFX = Singleton<PoolManager>.Instance.GetObjectForType("PickItem_Orb", false);
					Singleton<AudioManager>.Instance.Play( AudioID_Global.ui_orb_pickup );
					break;
				}

				if(l_collectFX != null )
				{
					l_collectFX.transform.position = transform.position; 
				}

				// The piece leaves the spawner lists when the flight starts, so the spawner's
				// later Collect(true) sweeps only reach pieces that have not yet started flying.
				m_Spawner.RemoveCollectable( this );
				m_SM.SetState( (int)State.HeadToUI );
			}
			else
			{
				// The instant path credits the piece and pools it without effects, sound or
				// RemoveCollectable; the spawner clears its own lists after these calls.
				FinishCollect();
			}
		}
	}

	void FinishCollect()
	{
		if( !object.Equals(this, null) && 
		    this != null &&
			this.Equals(null) == false )
		{
			FixUpdateMembers();

			switch( m_Type )
			{
			case Type.Gem:
				Singleton<DragonManager>.Instance.AddGems( m_Value );
				break;
			case Type.Orb:
				Singleton<DragonManager>.Instance.AddXP( m_Value );
				break;
			}

			// Restores state and full scale before pooling, because the flight shrank the object
			// and the pool hands it out again as-is.
			m_SM.SetState ((int)State.None);
			transform.localScale = Vector3.one;

			Singleton<PoolManager>.Instance.PoolObject( gameObject );

			if( m_SpinObj != null )
			{
				m_SpinObj.ResetValues ();
			}
		}
	}
}
