/*
 * Hatches the egg through a hold gesture and a state machine. Pressing in None starts Pressed with
 * FX, sound and a tutorial notice. Releasing returns to None, but m_Time is kept, so the next hold
 * resumes the glow where it stopped. Each finished phase moves to the next state, and each LOAD
 * callback resets m_Time. The end of the crack tells the Dragon to exit the egg and starts the
 * second FX group. m_EggMaterial is written directly, so Awake and OnDestroy both put its glow and
 * crack values back to the starting values.
 */
using UnityEngine;
using DRAVATRO_StateMachine;

/// <summary>
/// Hatching: holding the finger raises the glow to m_GlowAtFinish over m_PressTime. The glow then reaches 1,
/// the crack opens, the cracked mesh replaces the full one, and the glow fades.
/// </summary>
public class DragonEgg : MonoBehaviour 
{
	public FingerInput m_Input;
	[AnimatorParameter]
	public string m_Crack;
	[AnimatorParameter]
	public string m_Shake;
	public Material m_EggMaterial;
	public GameObject m_EggCracked;
	public GameObject m_EggFull;
	public PlayAnimator m_EggFX;
	public float m_PressTime = 3.0f;
	public float m_GlowAtFinish = 0.9f;
	public float m_GlowTime = 0.08f;
	public float m_CrackTime = 0.2f;
	public float m_GlowRemoveTime = 0.5f;

	float m_Time;
	/// <summary>
	/// At zero it fires the shake trigger, so a shake happens when a hold starts and about every 2
	/// s after that; FingerUp zeroes it.
	/// </summary>
	float m_ShakeTimer;
	Animator m_Animator;

	public enum CrackState
	{
		/// <summary>
		/// None is -1, so Pressed is 0.
		/// </summary>
		None = -1,
		Pressed,
		FinishedGlow,
		FinishedCrack,
		FinishedRemove,
		Done
	}

	/// <summary>
	/// Replaced by the instance built in InitStateMachine.
	/// </summary>
	StateMachine m_SM = new StateMachine();

	void  Awake()
	{
		m_EggCracked.SetActive (false);
		m_Animator = GetComponent<Animator> ();
		m_EggMaterial.SetFloat ("_GlowAlpha", 0.0f);
		m_EggMaterial.SetFloat ("_CrackToggle", 0.0f);
		// Equal start and end give a zero-width crack; UpdateFinishedCrack widens it around 0.5.
		m_EggMaterial.SetFloat ("_CrackStart", 0.5f);
		m_EggMaterial.SetFloat ("_CrackEnd", 0.5f);
		m_Input.Down = FingerDown;
		m_Input.Up = FingerUp;
		InitStateMachine ();
	}
	void  Start () 
	{
		// Replaces the prefab reference with a scene instance; every later FX call uses that
		// instance.
		m_EggFX = Instantiate<PlayAnimator> (m_EggFX);
		m_EggFX.transform.position = transform.position;
	}

	void FingerDown()
	{
		// Only accepted from None, so presses after the glow has completed do nothing.
		if (m_SM.CurrentState == (int)CrackState.None) 
		{
			m_EggFX.PlayIn_Group( 0 );
			m_SM.SetState( (int)CrackState.Pressed );
			Singleton<DRAVATRO_Audio.AudioManager>.Instance.Play(DRAVATRO_Audio.AudioID_Global.dr_hatch);

			Singleton<TutorialManager>.Instance.ActionCompleted(TutorialAction.EggPressed);
		}
	}

	void FingerUp()
	{
		if (m_SM.CurrentState == (int)CrackState.Pressed) 
		{
			m_ShakeTimer = 0;
			m_EggFX.PlayOut_Group( 0 );
			m_SM.SetState( (int)CrackState.None );
			Singleton<DRAVATRO_Audio.AudioManager>.Instance.Pause(DRAVATRO_Audio.AudioID_Global.dr_hatch);
			Singleton<DRAVATRO_Audio.AudioManager>.Instance.Play(DRAVATRO_Audio.AudioID_Global.dr_hatch_fade);

			Singleton<TutorialManager>.Instance.ActionCompleted(TutorialAction.EggReleased);
		}
	}

	void InitStateMachine()
	{
		m_SM = new StateMachine ();
		m_SM.AddState( (int)CrackState.None );
		
		m_SM.AddState( (int)CrackState.Pressed );
		m_SM.AddCallback( (int)CrackState.Pressed, StateMachine.CallbackType.UPDATE, UpdatePressed );

		m_SM.AddState( (int)CrackState.FinishedGlow );
		m_SM.AddCallback( (int)CrackState.FinishedGlow, StateMachine.CallbackType.LOAD, EnterFinishedGlow );
		m_SM.AddCallback( (int)CrackState.FinishedGlow, StateMachine.CallbackType.UPDATE, UpdateFinishedGlow );

		m_SM.AddState( (int)CrackState.FinishedCrack );
		m_SM.AddCallback( (int)CrackState.FinishedCrack, StateMachine.CallbackType.LOAD, EnterFinishedCrack );
		m_SM.AddCallback( (int)CrackState.FinishedCrack, StateMachine.CallbackType.UPDATE, UpdateFinishedCrack );

		m_SM.AddState( (int)CrackState.FinishedRemove );
		m_SM.AddCallback( (int)CrackState.FinishedRemove, StateMachine.CallbackType.LOAD, EnterFinishedRemove );
		m_SM.AddCallback( (int)CrackState.FinishedRemove, StateMachine.CallbackType.UPDATE, UpdateFinishedRemove );

		m_SM.AddState( (int)CrackState.Done );
	}

	void OnDestroy()
	{
		m_EggMaterial.SetFloat ("_GlowAlpha", 0.0f);
		m_EggMaterial.SetFloat ("_CrackToggle", 0.0f);
		m_EggMaterial.SetFloat ("_CrackStart", 0.5f);
		m_EggMaterial.SetFloat ("_CrackEnd", 0.5f);
	}

	void Update()
	{
		if (m_SM != null) 
		{
			m_SM.OnUpdate();
		}
	}

	void UpdatePressed()
	{
		// Clamped to m_PressTime, so the glow stops at m_GlowAtFinish.
		m_Time = Mathf.Clamp( m_Time + Time.deltaTime, 0.0f, m_PressTime );
		// 1.5 s into a 3 s hold gives 0.45 with m_GlowAtFinish at 0.9.
		m_EggMaterial.SetFloat ("_GlowAlpha", (m_Time/m_PressTime) * m_GlowAtFinish);
		// On the frame that completes the hold, the shake code below still runs once.
		if (m_Time >= m_PressTime) 
		{
			m_SM.SetState( (int)CrackState.FinishedGlow );
		}

		if (m_ShakeTimer == 0.0f) 
		{
			m_Animator.SetTrigger (m_Shake);
		}

		m_ShakeTimer += Time.deltaTime;
		if (m_ShakeTimer > 2.0f) 
		{
			m_ShakeTimer = 0.0f;
		}
	}

	void EnterFinishedGlow()
	{
		m_Time = 0.0f;
	}

	void UpdateFinishedGlow()
	{
		m_Time = Mathf.Clamp (m_Time + Time.deltaTime, 0.0f, m_GlowTime);
		// Rises from m_GlowAtFinish to 1 over m_GlowTime: halfway through with 0.9 gives 0.95.
		m_EggMaterial.SetFloat ("_GlowAlpha", m_GlowAtFinish + (m_Time/m_GlowTime) * (1.0f - m_GlowAtFinish));
		if (m_Time >= m_GlowTime) 
		{
			m_SM.SetState( (int)CrackState.FinishedCrack );
		}
	}

	void EnterFinishedCrack()
	{
		m_Time = 0.0f; 
		m_EggMaterial.SetFloat ("_CrackToggle", 1.0f);

		Singleton<TutorialManager>.Instance.ActionCompleted (TutorialAction.DragonHatching);
	}

	void UpdateFinishedCrack()
	{
		m_Time = Mathf.Clamp (m_Time + Time.deltaTime, 0.0f, m_CrackTime);
		// The half-width grows to 0.5 in steps of 0.05: at 0.07 s of 0.2, 0.175 floors to 0.15,
		// giving a crack from 0.35 to 0.65.
		float l_value = (m_Time/m_CrackTime) * 0.5f;
		l_value = Mathf.Floor(l_value * 20.0f) / 20.0f;
		m_EggMaterial.SetFloat ("_CrackStart", 0.5f - l_value);
		m_EggMaterial.SetFloat ("_CrackEnd", 0.5f + l_value);
		if (m_Time >= m_CrackTime) 
		{
			m_SM.SetState( (int)CrackState.FinishedRemove );
			m_Animator.SetTrigger( m_Crack );
			 
			Singleton<Dragon>.Instance.ExitEgg();

			m_EggFX.PlayIn_Group( 1 );
			Destroy( m_EggFX.gameObject, 9.83f );
		}
	}

	void EnterFinishedRemove()
	{
		m_Time = 0.0f;
		// The meshes swap as the glow begins to fade.
		m_EggFull.SetActive (false);
		m_EggCracked.SetActive (true);
	}

	void UpdateFinishedRemove()
	{
		m_Time = Mathf.Clamp (m_Time + Time.deltaTime, 0.0f, m_GlowRemoveTime);
		// Goes from 1 to 0 over m_GlowRemoveTime.
		m_EggMaterial.SetFloat ("_GlowAlpha", 1.0f - (m_Time/m_GlowRemoveTime));
		if (m_Time >= m_GlowRemoveTime) 
		{
			m_SM.SetState( (int)CrackState.Done );
		}
	}

	/// <summary>
	/// Tells the tutorial the dragon has hatched, flags the current dragon's m_Hatched and destroys
	/// the egg object.
	/// </summary>
	void CrackFinished()
	{
		Singleton<TutorialManager>.Instance.ActionCompleted (TutorialAction.DragonHatched);
		Singleton<DragonManager>.Instance.CurrentDragon.m_Hatched = true;
		Destroy (gameObject);
	}

	public void AnimationStartedCallback()
	{
		GetComponent<Animator> ().SetInteger("PartUnlocked", 0);
	}
}
