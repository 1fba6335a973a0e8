/*
 * Runs the dragon's nurture behaviour as a seven-state machine. Entering and leaving states sets
 * animator parameters and reports to RequestManager, TutorialManager, the HUD arrows and audio. A
 * tap on the dragon leads to Poke and a press leads to Rub; Move, called from outside, starts
 * Walk, which becomes ExitWalk on arrival. Fruit handling goes through FruitTaken, FruitRelease
 * and Eat. Walking advances only after InStarted or SwitchFinished sets m_EnteredWalk, and
 * ExitFinished and ReactionEnded return to Idle; none of these is called within this class.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using DRAVATRO_StateMachine;
using DRAVATRO_Audio;

public class NurtureDragon : BaseDragon {
    #region PUBLIC_DATA
	
	public enum State {
		Idle = 0,
		Walk,
		ExitWalk,
        Poke,
        Rub,
        Feed,
        Eager
	}

	public FingerInput m_Input;

    [Header("Animator")]
    [AnimatorParameter]
    public string m_Idle;
    [AnimatorParameter]
    public string m_IdleSpecial;
    [AnimatorParameter]
    public string m_IdleBlend;
    [AnimatorParameter]
    public string m_WalkLeftIn;
    [AnimatorParameter]
    public string m_WalkRightIn;
    [AnimatorParameter]
    public string m_WalkSwitch;
    [AnimatorParameter]
    public string m_WalkOut;
    [AnimatorParameter]
    public string m_Poke;
    [AnimatorParameter]
    public string m_RubStart;
    [AnimatorParameter]
    public string m_RubSuccess;
    [AnimatorParameter]
    public string m_RubFail;
	[AnimatorParameter]
	public string m_Eat;
	[AnimatorParameter]
	public string m_Eager;
    #endregion

    #region PRIVATE_DATA

    /// <summary>
    /// Its Available() gates every player-driven state change below.
    /// </summary>
    Dragon m_Dragon;

    /// <summary>
    /// False while an in or switch animation plays; WalkUpdate neither moves nor checks the
    /// direction until it is true.
    /// </summary>
    bool m_EnteredWalk = false;
    /// <summary>
    /// Set by QuitRub so RubUpdate stops timing once a rub has ended, even while the state is still
    /// Rub.
    /// </summary>
    bool m_RubCompleted = false;
    float m_Distance = 0f;
    /// <summary>
    /// Holds -1 or +1 from Mathf.Sign, which returns +1 for zero.
    /// </summary>
    float m_TargetDirection = 0f;

    /// <summary>
    /// m_StartTime is stamped when Rub is entered; m_TimeSinceStroke is reset to 0 by every stroke
    /// and grows in RubUpdate.
    /// </summary>
    float m_StartTime, m_TimeSinceStroke;

    StateMachine m_SM;
    Vector3 m_Target;
    Vector3 m_PreviousDirection;
    Vector3 m_Direction;
    Vector3 m_RubPosition;
    Transform m_Transform;
    Fruit m_Fruit;
    /// <summary>
    /// Sphere view of the base collider, whose radius is widened to 0.75 during a rub and set to
    /// 0.5 on exit.
    /// </summary>
    SphereCollider m_ColliderRub;
    #endregion

    #region CONST_DATA
    /// <summary>
    /// Seconds from Rub entry that must pass, with no gap of 0.5 s or more between strokes, for the
    /// rub to succeed.
    /// </summary>
    public float m_RubTime = 1.5f;

    public float m_TurnSpeed = 5f;
    public float m_MoveSpeed = 2.0f;
    #endregion

    #region UNITY_FUNCTIONS

    void Awake() {
        m_Dragon = GetComponent<Dragon>();
        m_ColliderRub = m_Collider as SphereCollider;

        m_Transform = transform;

        // Unsubscribed in OnDestroy; m_Input must be assigned or Awake throws.
        m_Input.Tap_Evt += MouseTap;
        m_Input.Press_Evt += MouseStroke;

        InitStateMachine();
    }

    void OnDestroy() {
        m_Input.Tap_Evt -= MouseTap;
        m_Input.Press_Evt -= MouseStroke;
    }

    public State CurrentState {
        get { return (State)m_SM.CurrentState; }
    }
    #endregion

    #region STATE_MACHINE_FUNCTIONS
    /// <summary>
    /// Walk and Rub are the only states with per-frame UPDATE work, which Update below drives.
    /// </summary>
    void InitStateMachine() {
		m_SM = new StateMachine();

		m_SM.AddState((int)State.Idle);
        m_SM.AddCallback((int)State.Idle, StateMachine.CallbackType.LOAD, IdleEnter);
		
		m_SM.AddState((int)State.Walk);
        m_SM.AddCallback((int)State.Walk, StateMachine.CallbackType.LOAD, WalkEnter);
        m_SM.AddCallback((int)State.Walk, StateMachine.CallbackType.UPDATE, WalkUpdate);
		
		m_SM.AddState((int)State.ExitWalk);
        m_SM.AddCallback((int)State.ExitWalk, StateMachine.CallbackType.LOAD, ExitWalkEnter);

        m_SM.AddState((int)State.Poke);
        m_SM.AddCallback((int)State.Poke, StateMachine.CallbackType.LOAD, PokeEnter);
        m_SM.AddCallback((int)State.Poke, StateMachine.CallbackType.UNLOAD, PokeExit);

        m_SM.AddState((int)State.Rub);
        m_SM.AddCallback((int)State.Rub, StateMachine.CallbackType.LOAD, RubEnter);
        m_SM.AddCallback((int)State.Rub, StateMachine.CallbackType.UPDATE, RubUpdate);
        m_SM.AddCallback((int)State.Rub, StateMachine.CallbackType.UNLOAD, RubExit);

		m_SM.AddState((int)State.Feed);
		m_SM.AddCallback((int)State.Feed, StateMachine.CallbackType.LOAD, FeedEnter);
		m_SM.AddCallback((int)State.Feed, StateMachine.CallbackType.UNLOAD, FeedExit);

		m_SM.AddState((int)State.Eager);
		m_SM.AddCallback((int)State.Eager, StateMachine.CallbackType.LOAD, EagerEnter);
		m_SM.AddCallback((int)State.Eager, StateMachine.CallbackType.UNLOAD, EagerExit);
    }
    
    void Update() {
        m_SM.OnUpdate();
    }
    #endregion

    #region GENERIC_FUNCTIONS

    /// <summary>
    /// Puts the dragon back in Idle with unit scale and no rotation, then has the camera restore
    /// its position and snap onto the dragon.
    /// </summary>
    public override void Enable() {
        base.Enable();

        //Enable state machine
        m_SM.SetState((int)State.Idle);

        if (m_Transform != null) {
            m_Transform.localScale = Vector3.one;
            m_Transform.rotation = Quaternion.identity;
        }

        if (NurtureCamera.Exists()) {
            NurtureCamera.Instance.Enable();
            NurtureCamera.Instance.SetIdle();
        }
    }

    public override void Disable() {
        base.Disable();

        if (m_SM != null && m_Transform != null) {
            //Disable state machine
            m_SM.SetState((int)State.Idle);
        }
    }

    public void Move(Vector3 i_Target) {
        // Ignores targets closer than 0.5 units (squared distance below 0.25) and any move while a
        // fruit is held. Example: dragon at x 0, target x 0.4 gives 0.16, so it is ignored.
        if(m_Dragon.Available() && Vector3.SqrMagnitude(i_Target - m_Transform.position) >= 0.25f && Fruit.m_CurrentFruit == null) {
			m_Target = i_Target;
            m_Target.y = NurtureCamera.Instance.m_DragonBounds.center.y;
            // During ExitWalk only the stored target changes and no walk starts.
            if(m_SM.CurrentState != (int)State.ExitWalk) {
                m_SM.SetState((int)State.Walk);
			}
		}
    }

    public void FruitTaken() {
        if (m_Dragon.Available()) {
			// Eager only sets the m_Eager bool; FruitRelease's switch to Idle unloads Eager, which
			// clears it.
			m_SM.SetState((int)State.Eager);
		}
	}

    public void FruitRelease() {
        if (m_Dragon.Available()) {
			m_SM.SetState((int)State.Idle);
		}
	}

    /// <summary>
    /// Returns false and leaves the fruit untouched when the dragon isn't available. Otherwise it
    /// moves the fruit onto the dragon and keeps it for FeedRemoveFruit.
    /// </summary>
    public bool Eat(Fruit i_Fruit) {
		if(m_Dragon.Available()) {
			i_Fruit.SetPosition(m_Transform.position);
            m_Fruit = i_Fruit;
			m_SM.SetState((int)State.Feed);
			return true;
		}
		
        return false;
	}
    #endregion

    #region INPUT_FUNCTIONS
    void MouseTap(PointerEventData i_Data) {
        // Poking happens only while TutorialManager reports PokeDragon as the current action and
        // no fruit is held. The FX object is turned off, moved and turned on again at the hit
        // point.
        if (m_Dragon.Available() && TutorialManager.Instance.IsCurrentAction(TutorialAction.PokeDragon) && Fruit.m_CurrentFruit == null) {
            NurtureRefs.Instance.m_PokeFXInstance.SetActive(false);
            NurtureRefs.Instance.m_PokeFXInstance.transform.position = i_Data.pointerCurrentRaycast.worldPosition;
            NurtureRefs.Instance.m_PokeFXInstance.SetActive(true);
            m_SM.SetState((int)State.Poke);
        }
    }

    void MouseStroke(PointerEventData i_Data) {
        // && binds tighter than ||, so this reads (available and no fruit) or already rubbing.
        // Strokes keep feeding a running rub; any other case clears the input.
        if (m_Dragon.Available() && Fruit.m_CurrentFruit == null || m_SM.CurrentState == (int)State.Rub) {
             if (TutorialManager.Instance.IsCurrentAction(TutorialAction.PetDragon)) {
                m_RubPosition = i_Data.pointerCurrentRaycast.worldPosition;
                ApplyRub();
             }
		}
        else
            m_Input.Clear();
    }

    /// <summary>
    /// True only while the component is enabled and in Idle, Walk or Eager.
    /// </summary>
    public bool CanChangeState() {
        return enabled && (m_SM.CurrentState == (int)State.Idle || m_SM.CurrentState == (int)State.Walk || m_SM.CurrentState == (int)State.Eager);
    }

    public bool IsMoving() {
        return m_SM.CurrentState == (int)State.Walk;
    }

    public void ActivateCollider(bool i_Enabled) {
        m_Collider.enabled = i_Enabled;
    }
    #endregion


    #region IDLE_FUNCTIONS

    void IdleEnter() {
    }

    /// <summary>
    /// Random.value above 0.8 gives roughly a one-in-five chance; Random.Range(0, 4) on ints picks
    /// a blend of 0 to 3.
    /// </summary>
    void IdleCallback() {
        if (UnityEngine.Random.value > 0.8f) {
			m_Animator.SetFloat(m_IdleBlend, UnityEngine.Random.Range(0, 4));
			m_Animator.SetTrigger(m_IdleSpecial);
		}
    }
    #endregion

    #region WALK FUNCTIONS

    void WalkEnter() {
        m_EnteredWalk = false;
        m_Animator.ResetTrigger(m_WalkOut);

        // A target exactly at the dragon's x counts as rightward, because Sign(0) is +1.
        m_TargetDirection = Mathf.Sign(m_Target.x - m_Transform.position.x);
        m_Animator.SetTrigger(m_TargetDirection < 0f ? m_WalkLeftIn : m_WalkRightIn);

        //Set the arrow in the HUD
        if (HUDWindow.Instance != null) {
            // The arrow shown is opposite the walk direction: a left walk turns the right arrow on
            // and the left one off.
            if (m_TargetDirection < 0f) {
                HUDWindow.Instance.ActiveArrowLeft(false);
                HUDWindow.Instance.ActiveArrowRight(true);
            }
            else {
                HUDWindow.Instance.ActiveArrowLeft(true);
                HUDWindow.Instance.ActiveArrowRight(false);
            }
        }

        RequestManager.Instance.ActivityStarted(RequestManager.RequestType.Walk);
        TutorialManager.Instance.ActionCompleted(TutorialAction.StartMoving);
        AudioManager.Instance.Play(AudioID_Global.ui_clic_tap);
    }

    void WalkUpdate() {
        if (System.Object.Equals(this, null) || m_Transform == null) return;

        //Has finished the in and can now switch directions
        if (m_EnteredWalk) {
            //Switch the direction if target is on the other side
            float direction = Mathf.Sign(m_Target.x - m_Transform.position.x);
            // Example: the dragon walks right toward 5 and a new Move sets target 1, so the sign
            // flips to -1. The switch trigger fires, and movement pauses because m_EnteredWalk is
            // cleared until SwitchFinished.
            if (direction != m_TargetDirection && m_Animator != null) {
                m_Animator.SetTrigger(m_WalkSwitch);
                m_TargetDirection = direction;
                m_EnteredWalk = false;

                //Inverse the arrow in the HUD
                if (HUDWindow.Instance != null) {
                    if (direction < 0f) {
                        HUDWindow.Instance.ActiveArrowLeft(false);
                        HUDWindow.Instance.ActiveArrowRight(true);
                    }
                    else {
                        HUDWindow.Instance.ActiveArrowLeft(true);
                        HUDWindow.Instance.ActiveArrowRight(false);
                    }
                }
            }
        }
        
        //Can take an action
        if (m_EnteredWalk && m_SM != null) {
            // Movement happens only once the in or switch animation has finished, so on a frame
            // where a switch starts the dragon does not move.
            m_Transform.position = Vector3.MoveTowards(m_Transform.position, m_Target, m_MoveSpeed * Time.deltaTime);
            
            // Exact equality holds because MoveTowards returns the target itself once it is within
            // one step.
            if (m_Transform.position == m_Target) {
                RequestManager.Instance.ActivityFinished(RequestManager.RequestType.Walk, true);
                TutorialManager.Instance.ActionCompleted(TutorialAction.FinishedMoving);
                m_SM.SetState((int)State.ExitWalk);

                m_EnteredWalk = false;
            }
        }
    }

    /// <summary>
    /// Resets pending in and switch triggers so they can't fire after the walk-out; WalkEnter in
    /// turn resets WalkOut.
    /// </summary>
    void ExitWalkEnter() {
        //Disable the active arrow
        if (HUDWindow.Instance != null) {
            HUDWindow.Instance.ActiveArrowLeft(false);
            HUDWindow.Instance.ActiveArrowRight(false);
        }

        m_Animator.SetTrigger(m_WalkOut);
        m_Animator.ResetTrigger(m_WalkSwitch);
        m_Animator.ResetTrigger(m_WalkLeftIn);
        m_Animator.ResetTrigger(m_WalkRightIn);
    }

    void ExitFinished() {
        // Acts only in ExitWalk, so a call that arrives after another state has taken over is
        // ignored.
        if (m_SM.CurrentState == (int)State.ExitWalk)
            m_SM.SetState((int)State.Idle);
    }

    void SwitchFinished() {
        m_EnteredWalk = true;
    }

    void InStarted() {
        m_EnteredWalk = true;
    }
    #endregion

    #region POKE_FUNCTIONS
    /// <summary>
    /// PokeExit reports completion with success true whenever Poke is left, whatever state follows.
    /// </summary>
    void PokeEnter() {
        m_Animator.SetTrigger(m_Poke);
        RequestManager.Instance.ActivityStarted(RequestManager.RequestType.Poke);
        TutorialManager.Instance.ActionCompleted(TutorialAction.StartPoking);
        AudioManager.Instance.Play(AudioID_Global.dr_poke);
    }

    void PokeExit() {
        RequestManager.Instance.ActivityFinished(RequestManager.RequestType.Poke, true);
        TutorialManager.Instance.ActionCompleted(TutorialAction.FinishedPoking);
    }
    #endregion
    

    #region RUB_FUNCTIONS
    /// <summary>
    /// m_TimeSinceStroke isn't reset here; ApplyRub zeroes it right after SetState.
    /// </summary>
    void RubEnter() {
        m_RubCompleted = false;
        m_StartTime = Time.time;
        m_Animator.SetTrigger(m_RubStart);

        RequestManager.Instance.ActivityStarted(RequestManager.RequestType.Rub);
        m_ColliderRub.radius = 0.75f;

        NurtureRefs.Instance.m_TickleFXInstance.position = m_RubPosition;
        NurtureRefs.Instance.m_TickleFXInstance.PlayIn();
        AudioManager.Instance.Play(AudioID_Global.dr_rub);
    }

    void RubUpdate() {

        if (!m_RubCompleted) {
            //Update the Tickle FX position!
            NurtureRefs.Instance.m_TickleFXInstance.position = m_RubPosition;

            m_TimeSinceStroke += Time.deltaTime;
            // Half a second without a stroke fails the rub. Example: strokes stop 0.8 s after
            // entry, so it fails at 1.3 s, before the 1.5 s default m_RubTime.
            if (m_TimeSinceStroke >= 0.5f) {
                QuitRub(false);
            }

            // Success leaves the state at Rub; m_RubCompleted stops further timing until some
            // other call changes the state.
            if ((Time.time - m_StartTime) > m_RubTime) {
                TutorialManager.Instance.ActionCompleted(TutorialAction.PetDragon);
                QuitRub(true);
            }
        }
    }

    public void RubExit() {
        m_ColliderRub.radius = 0.5f;

        // Success is judged from the time elapsed at exit, so a rub that lasted past m_RubTime
        // reports true even if the exit comes later.
        RequestManager.Instance.ActivityFinished(RequestManager.RequestType.Rub, (Time.time - m_StartTime) > m_RubTime);
        if((Time.time - m_StartTime) > m_RubTime)
            TutorialManager.Instance.ActionCompleted(TutorialAction.DragonPetted);
    }

    void ApplyRub() {
        // Only the first stroke enters Rub, but every stroke restarts the no-stroke timer.
        if (m_Dragon.Available() && m_SM.CurrentState != (int)State.Rub) {
            m_SM.SetState((int)State.Rub);
        }
        m_TimeSinceStroke = 0;
    }

    public void QuitRub(bool i_Complete) {
        AudioManager.Instance.Stop(AudioID_Global.dr_rub);

        NurtureRefs.Instance.m_TickleFXInstance.PlayOut();

        m_RubCompleted = true;
        // A failed rub returns to Idle at once, which runs RubExit; a successful one only plays
        // the success animation and sound.
        if (i_Complete) {
            m_Animator.SetTrigger(m_RubSuccess);
            AudioManager.Instance.Play(AudioID_Global.dr_rub_success);
        }
        else {
            m_Animator.SetTrigger(m_RubFail);
            m_SM.SetState((int)State.Idle);
        }
    }
    #endregion

    #region EAGER_FUNCTION
    void EagerEnter() {
        // Set here and cleared in EagerExit, so leaving Eager for any state clears the bool.
        m_Animator.SetBool(m_Eager, true);
    }
    public void EagerExit() {
        m_Animator.SetBool(m_Eager, false);
    }
    #endregion

    #region FEED_FUNCTIONS
    void FeedEnter() {
		m_Animator.SetTrigger(m_Eat);
        RequestManager.Instance.ActivityStarted(RequestManager.RequestType.Feed);
        TutorialManager.Instance.ActionCompleted(TutorialAction.FoodGrabbed);
        // FeedSFX is invoked by its name string, so renaming it breaks the call; the FoodEaten
        // tutorial step fires with the sound.
        Invoke("FeedSFX", 0.5f); //just before eating to let the sound be heard longer
	}

    void FeedSFX() {
        AudioManager.Instance.Play(AudioID_Global.dr_eat);
        TutorialManager.Instance.ActionCompleted(TutorialAction.FoodEaten);
	}

    void FeedRemoveFruit() {
        // Drops the reference after the fruit is eaten, so a second call finds m_Fruit null.
        m_Fruit.EatFruit();
        m_Fruit = null;
    }

	void FeedExit() {
        RequestManager.Instance.ActivityFinished(RequestManager.RequestType.Feed, true);
    }

    void ReactionEnded() {
        // Returns to Idle from whatever state is current.
        m_SM.SetState((int)State.Idle);
    }
    #endregion
}
