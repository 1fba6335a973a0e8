/*
 * Moves the flight dragon forward at the game speed and vertically toward a target height set by
 * touch, and blends its animation between up, straight and down. FlightCamera sets targets through
 * SetTarget and Release. Trigger contacts with gems and clouds are reported to FlightGame. Enable
 * must run first to register with the game and camera and to load the speeds.
 */
using UnityEngine;

public class FlightDragon : BaseDragon
{
	//Local cache
	float m_CurrentSpeed = 0.0f;

	float m_LateralSpeed = 0.0f;
	float m_GoingStraightSpeed = 0.0f;
	float m_HeadingSpeed = 0.0f;
	float m_BlendValue = 0.0f;
	float m_CurrentBlendTarget = 1.0f;

	float m_CurrentHeadingSpeed = 0.0f;
	float m_CurrentStraightSpeed = 0.0f;

	float m_Target = 0.0f;
	Transform m_Transform = null;
	
	[AnimatorParameter]
	public string m_Blend = string.Empty;

	// Animator parameter const
	const float m_AnimStraight = 0.0f;
	const float m_AnimUp = 1.0f;
	const float m_AnimDown = -1.0f;


	void Awake ()
	{
		m_Transform = transform;
	}

	void OnTriggerEnter (Collider i_Col)
	{
		// Unity still sends trigger messages to a disabled component, so this check keeps a
		// disabled dragon from collecting gems or counting clouds.
		if(enabled)
		{
			if(i_Col.CompareTag(Singleton<FlightGame>.Instance.m_CollectableTag))
			{
				GameObject l_Go = Singleton<PoolManager>.Instance.GetObjectForType("PickItem_Gem", false);
				l_Go.transform.position = i_Col.transform.position;
				Singleton<DRAVATRO_Audio.AudioManager>.Instance.Play(DRAVATRO_Audio.AudioID_Global.ui_gem_pickup);
				Singleton<FlightGame>.Instance.AddGems(1);
				Singleton<PoolManager>.Instance.PoolObject(i_Col.gameObject);
			}
			else if(i_Col.CompareTag(Singleton<FlightGame>.Instance.m_CloudTag))
			{
				Singleton<FlightGame>.Instance.EnterCloud();
			}
		}
	}

	void OnTriggerExit (Collider i_Col)
	{
		if(enabled)
		{
			if(i_Col.CompareTag(Singleton<FlightGame>.Instance.m_CloudTag))
			{
				Singleton<FlightGame>.Instance.ExitCloud();
			}
		}
	}

	void Update ()
	{
		if(!Singleton<FlightGame>.Exists())
		{
			return;
		}

		Vector3 l_NewPos = m_Transform.position;

		if(m_Target != m_Transform.position.y)
		{
			// Calculate in which direction we have to move
			float l_Difference = m_Target - m_Transform.position.y;

			// Within 0.05 of the target the wanted speed becomes 0, so the dragon coasts to rest
			// instead of pushing on.
			float l_Direction = (Mathf.Abs(l_Difference) < 0.05f ? 0.0f : 1.0f) * Mathf.Sign(l_Difference);

			// Speed eases toward the lateral speed. From rest, with lateral 10 and dt 0.02, it
			// becomes Lerp(0, 10, 0.1) = 1, which moves the dragon 0.02 units this frame.
			m_CurrentSpeed = Mathf.Lerp (m_CurrentSpeed, m_LateralSpeed * l_Direction, 5.0f * Time.deltaTime);

			l_NewPos.y += m_CurrentSpeed * Time.deltaTime;

			// An overshoot is clamped onto the target, which makes the heights equal and sends
			// later frames into the slowing branch.
			if((l_Difference < 0.0f && l_NewPos.y < m_Target) || (l_Difference > 0.0f && l_NewPos.y > m_Target))
			{
				l_NewPos.y = m_Target;
			}
		}
		else
		{
			m_CurrentSpeed = Mathf.Lerp (m_CurrentSpeed, 0.0f, 5.0f * Time.deltaTime);
		}

		l_NewPos.x += Singleton<FlightGame>.Instance.CurrentSpeed() * Time.deltaTime;

		m_Transform.position = l_NewPos;

		SetAnimationBlend(m_Target);
	}

	public override void Enable ()
	{
		base.Enable ();

		Singleton<FlightGame>.Instance.RegisterDragon(m_Transform);

		// Init Values
		m_GoingStraightSpeed = Singleton<FlightGame>.Instance.m_DragonHeadingStraightSpeed;
		m_HeadingSpeed = Singleton<FlightGame>.Instance.m_DragonHeadingSpeed;
		m_LateralSpeed = Singleton<FlightGame>.Instance.m_DragonLateralSpeed;

		Singleton<FlightCamera>.Instance.RegisterDragon(this);

		m_Transform.position = Singleton<FlightCamera>.Instance.GetStartingPos();

		// Targeting the current height keeps the dragon still until the first input.
		m_Target = m_Transform.position.y;
	}

	public void SetTarget (Vector3 i_Pos)
	{
		m_Target = i_Pos.y;

	
		SetAnimationBlend(m_Target);
	}

	/// <summary>
	/// This runs from both SetTarget and Update, so a frame with input advances these lerps twice.
	/// </summary>
	private void SetAnimationBlend (float y)
	{
		// Calculate in which direction we have to move
		float l_Difference = y - m_Transform.position.y;

		if(l_Difference > 0.05f)
		{
			if(m_CurrentBlendTarget != m_AnimUp)
			{
				m_CurrentBlendTarget = m_AnimUp;
			
			}
		}
		else if(l_Difference < -0.05f)
		{
			if(m_CurrentBlendTarget != m_AnimDown)
			{
				m_CurrentBlendTarget = m_AnimDown;
			}
		}
		else
		{
			if(m_CurrentBlendTarget !=  m_AnimStraight)
			{
				 // Entering straight passes the heading speed on as the starting straight speed
				 // and zeroes the heading speed. The next climb or dive therefore ramps up from 0.
				 m_CurrentBlendTarget = m_AnimStraight;
				// Save the last speed we had, so we can dump via lerp
				m_CurrentStraightSpeed = m_CurrentHeadingSpeed;
				m_CurrentHeadingSpeed = 0.0f;
			}
		}

		if(m_CurrentBlendTarget == m_AnimStraight)
		{
			m_CurrentStraightSpeed = Mathf.Lerp (m_CurrentStraightSpeed, m_GoingStraightSpeed, 7.5f * Time.deltaTime);
			m_BlendValue = Mathf.Lerp (m_BlendValue, m_CurrentBlendTarget, m_CurrentStraightSpeed * Time.deltaTime);
		}
		else
		{
			// Heading speed ramps toward m_HeadingSpeed at 2.5 per second, so the blend toward +1
			// or -1 starts slowly after leaving straight.
			m_CurrentHeadingSpeed = Mathf.Lerp (m_CurrentHeadingSpeed, m_HeadingSpeed, 2.5f * Time.deltaTime);
			m_BlendValue = Mathf.Lerp (m_BlendValue, m_CurrentBlendTarget, m_CurrentHeadingSpeed * Time.deltaTime);
		}
		
		m_Animator.SetFloat(m_Blend, m_BlendValue);
	}

	public void Release ()
	{
		// Holding the current height stops vertical motion and lets the blend settle to straight.
		m_Target = m_Transform.position.y;
	}
}
