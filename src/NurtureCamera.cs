/*
 * Keeps the nurture-scene camera sliding along x to follow the dragon, and turns finger presses
 * into move targets for the dragon. Awake subscribes to the finger inputs and widens the camera
 * and dragon x-bounds from the screen width. It then leaves the component disabled until
 * EnterNurture finds a live dragon. A small state machine runs UpdateIdle from FixedUpdate while
 * in Idle and does nothing in Static. Disable saves the camera position, and the next Enable
 * restores it before snapping onto the dragon.
 */
using System;
using DRAVATRO_StateMachine;
using UnityEngine.EventSystems;
using UnityEngine;
using DRAVATRO_Audio;

public class NurtureCamera : Singleton<NurtureCamera> {

    #region PUBLIC_DATA

    /// <summary>
    /// Static has no callbacks registered, so while in it the camera is left wherever it was
    /// placed.
    /// </summary>
    public enum State {
        Static = 0,
        Idle
    }

    [Header("Inputs")]
    public FingerInput[] m_Inputs;

    [Header("Values")]
    [Tooltip("Fixed size of the visible size.\nCalculations for cam and dragon movement are based on this")]
    public Bounds m_SceneBounds;

    [Tooltip("Position and bounds of the camera.\nThe bounds are modified when the scene loads")]
    public Bounds m_CamBounds;

    [Tooltip("Position and bounds of the dragon.\nThe bounds are modified when the scene loads.\nAlso used to help gem & orb spawning")]
    public Bounds m_DragonBounds;
    #endregion

    #region PRIVATE_DATA

    /// <summary>
    /// Signed, smoothed x speed toward the target; zeroed by SetStatic and SetIdle so a new state
    /// starts from rest.
    /// </summary>
    float m_CurrentSpeed = 0f;

    Vector3 m_Target;
    Vector3 m_DragonTarget;
    Vector3 m_Position;
    Quaternion m_InitialRot;

    StateMachine m_SM;
    Transform m_Transform;
    Transform m_DragonTransform;
    #endregion

    #region CONST_DATA

    public float m_FollowSpeed = 2.5f;
    public float m_Acceleration = 4f;
    public float m_Decceleration = 0.95f;
    #endregion

    /// <summary>
    /// Vector3.up marks "no saved position": Disable stores the camera position here, and Enable
    /// restores it once and then puts the marker back.
    /// </summary>
    Vector3 m_PreviousPos = Vector3.up;

    #region UNITY_FUNCTIONS

    // Use this for initialization
    public override void Awake() {
        base.Awake();

        m_Transform = transform;
        m_Position = m_Transform.position;
        m_PreviousPos = m_Position;
        m_InitialRot = m_Transform.rotation;

        foreach (FingerInput input in m_Inputs) {
            if (input != null) {
                input.Down_Evt += MousePress;
                input.Press_Evt += MousePress;
                input.Up_Evt += MouseUp;
            }
        }

        // Keeps Unity from calling Update and FixedUpdate until EnterNurture has the dragon's
        // transform or Enable is called.
        enabled = false;

        InitStateMachine();
        // EnterNurture runs when the game enters the Nurture state; it unregisters itself once it
        // succeeds.
        Gameflow.Instance.RegisterCallback(Gameflow.GameState.Nurture, Gameflow.CallbackType.Enter, EnterNurture);

        //Resize the camera bounds + size
        float y = Screen.height / 2f;
        // Distance from the camera to the scene plane, in front of the camera whichever side of the
        // scene it stands, so the two points below are the world x of the left and right screen
        // edges at scene depth.
        float z = Mathf.Abs(transform.position.z - m_SceneBounds.center.z);
        Vector3 worldPointMin = Camera.main.ScreenToWorldPoint(new Vector3(0f, y, z));
        Vector3 worldPointMax = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, y, z));

        // Extends the scene's x range by half the visible width on each side. Example: scene x
        // from -5 to 5 with 8 world units visible gives camMin -9 and camMax 9, a center of 0 and
        // a size of 18.
        float camMax = m_SceneBounds.max.x + ((worldPointMax.x - worldPointMin.x) / 2f);
        float camMin = m_SceneBounds.min.x - ((worldPointMax.x - worldPointMin.x) / 2f);
        // Only x is resized; y and z of center and size keep their inspector values.
        m_CamBounds.center = new Vector3((camMax + camMin) / 2f, m_CamBounds.center.y, m_CamBounds.center.z);
        m_CamBounds.size = new Vector3(Mathf.Abs(camMin - camMax), m_CamBounds.size.y, m_CamBounds.size.z);

        //Resize the dragon bounds + size
        float dragonMin = ScreenSide.GetPositionUsingBounds(m_DragonBounds.center, 1.5f, ScreenSide.Side.Left, Camera.main, m_CamBounds).x;
        // Must come after the camera bounds are resized, because both calls receive m_CamBounds;
        // only the x of the dragon bounds is replaced.
        float dragonMax = ScreenSide.GetPositionUsingBounds(m_DragonBounds.center, 1.5f, ScreenSide.Side.Right, Camera.main, m_CamBounds).x;
        m_DragonBounds.center = new Vector3((dragonMin + dragonMax) / 2f, m_DragonBounds.center.y, m_DragonBounds.center.z);
        m_DragonBounds.size = new Vector3(Mathf.Abs(dragonMax - dragonMin), m_DragonBounds.size.y, m_DragonBounds.size.z);

        // The initial targets are the bounds centers, so the y and z that MoveTowards aims at come
        // from m_CamBounds.
        m_Target = m_CamBounds.center;
        m_DragonTarget = m_DragonBounds.center;
    }

    void EnterNurture() {
        if (!System.Object.Equals(this, null)) {
            // Retries every 0.1 s through Invoke until the dragon exists, isn't destroyed and has
            // a transform, and Gameflow exists.
            if (!Dragon.Exists() || Dragon.IsDestroyed() || !Gameflow.Exists() || Dragon.Instance.transform == null)
                Invoke("EnterNurture", 0.1f);
            else {
                enabled = true;
                m_DragonTransform = Dragon.Instance.transform;
                // Unregistering makes the setup run once per registration.
                Gameflow.Instance.UnregisterCallback(Gameflow.GameState.Nurture, Gameflow.CallbackType.Enter, EnterNurture);
            }
        }
    }

    public override void OnDestroy() {
        foreach (FingerInput input in m_Inputs) {
            if (input != null) {
                input.Down_Evt -= MousePress;
                input.Press_Evt -= MousePress;
                input.Up_Evt -= MouseUp;
            }
        }
        // Still registered when the dragon never came.
        if (Gameflow.Exists())
            Gameflow.Instance.UnregisterCallback(Gameflow.GameState.Nurture, Gameflow.CallbackType.Enter, EnterNurture);

        base.OnDestroy();
    }

    void InitStateMachine() {
        m_SM = new StateMachine();

        //Static => The camera is completely static
        m_SM.AddState((int)State.Static);

        //Idle => The camera follows the dragon
        m_SM.AddState((int)State.Idle);
        // UpdateIdle runs on the fixed step, where Unity's Time.deltaTime returns the fixed
        // timestep.
        m_SM.AddCallback((int)State.Idle, StateMachine.CallbackType.FIXED_UPDATE, UpdateIdle);

        //Reset start state
        m_SM.SetState((int)State.Idle);
    }

    void FixedUpdate() {
        m_SM.OnFixedUpdate();
    }

    void Update() {
        m_SM.OnUpdate();
    }

    public void Enable() {
        enabled = true;

        // Restores the position saved by Disable, then clears the marker so later calls skip this
        // block.
        if (m_PreviousPos != Vector3.up) {
            //Apply the position and rotation that was defined in the menu
            m_Transform.position = m_PreviousPos;
            m_Transform.rotation = m_InitialRot;
            m_PreviousPos = Vector3.up; //Default value
        }

        // Jumps straight to the dragon's x, clamped to the camera bounds, without easing; SetIdle
        // then zeroes the speed.
        m_Target.x = Mathf.Clamp(Dragon.Instance.transform.position.x, m_CamBounds.min.x, m_CamBounds.max.x);
        m_Transform.position = m_Target;

        SetIdle();
    }

    public void Disable() {
        enabled = false;
        m_PreviousPos = m_Transform.position;
    }

    /// <summary>
    /// Runs on both Down and Press events. A press on the left half of the screen aims one unit
    /// right of the dragon, and a press on the right half aims one unit left. Example: dragon at x
    /// 2, press on the left half, target 3, then clamped to the dragon bounds; y is forced to 0.
    /// </summary>
    void MousePress(PointerEventData i_Data) {
        if (i_Data != null && m_DragonTransform != null) {

            float targetX = m_DragonTransform.position.x;
            if (i_Data.position.x < Screen.width / 2f)
                targetX++;
            else
                targetX--;

            targetX = Mathf.Clamp(targetX, m_DragonBounds.min.x, m_DragonBounds.max.x);
            m_DragonTarget = new Vector3(targetX, 0f, m_DragonBounds.center.z);

            if (Dragon.Exists()) Dragon.Instance.MoveDragon(m_DragonTarget);
        }
    }

    void MouseUp(PointerEventData i_Data) {
    }
    #endregion

    #region STATIC_FUNCTIONS
    public void SetStatic() {
        m_CurrentSpeed = 0f;
        m_SM.SetState((int)State.Static);
    }

    public void SetStatic(Vector3 i_Pos, Quaternion i_Rot) {
        m_Transform.position = i_Pos;
        m_Transform.rotation = i_Rot;

        SetStatic();
    }
    #endregion

    #region IDLE_FUNCTIONS
    /// <summary>
    /// Leads the dragon while it walks outside the tutorial; otherwise the camera tracks the
    /// dragon's x directly.
    /// </summary>
    public void UpdateIdle() {
        //Update the camera target to the dragon's position
        if (m_DragonTransform == null) return;

        //Apply forward movement when the dragon is walking
        if (Dragon.Instance.IsMoving() && !TutorialManager.Instance.InTutorial()) {
            //This moves the cam toward the dragon's target while walking
            float movementLerp = Mathf.Abs(m_DragonTarget.x - m_DragonTransform.position.x);
            // t is the dragon's distance to its target divided by 2, capped at 1: far away the
            // camera aims at the dragon, and closer in it shifts toward the target. Example:
            // target 5, dragon 4, t 0.5, camera target 4.5.
            m_Target.x = Mathf.Lerp(m_DragonTarget.x, m_DragonTransform.position.x, Mathf.Clamp01(movementLerp / 2f));
        }

        //Always follow the dragon
        else
            m_Target.x = m_DragonTransform.position.x;

        //Camera stops moving on the sides
        m_Target.x = Mathf.Clamp(m_Target.x, m_CamBounds.min.x, m_CamBounds.max.x);

        //Move the camera to the target
        m_CurrentSpeed = Mathf.Lerp(m_CurrentSpeed, (m_Target.x - m_Transform.position.x) * m_FollowSpeed, m_Acceleration * Time.deltaTime);
        // Speed eases toward offset times m_FollowSpeed. Example: offset 2, m_FollowSpeed 2.5
        // gives 5; with m_Acceleration 4 and dt 0.02, speed goes from 0 to 0.4, so the step is
        // 0.008. MoveTowards also pulls y and z toward m_Target.
        m_Transform.position = Vector3.MoveTowards(m_Transform.position, m_Target, Mathf.Abs(m_CurrentSpeed * Time.deltaTime));
    }

    public void SetIdle() {
        m_CurrentSpeed = 0f;
        m_SM.SetState((int)State.Idle);
    }
    #endregion

    #region GIZMOS_FUNCTIONS

    /// <summary>
    /// Editor-only outlines of the three bounds; the camera and dragon boxes show their resized x
    /// values only after Awake has run.
    /// </summary>
    void OnDrawGizmos() {
        //Scene bounds
        Gizmos.color = Color.red * 0.5f + Color.yellow * 0.5f;
        Gizmos.DrawWireCube(m_SceneBounds.center, m_SceneBounds.size);

        //CamBounds
        Gizmos.color = Color.magenta;
        Gizmos.DrawWireCube(m_CamBounds.center, m_CamBounds.size);

        //Dragon bounds
        Gizmos.color = Color.red;
        Gizmos.DrawWireCube(m_DragonBounds.center, m_DragonBounds.size);
    }
    #endregion
}
