/*
 * Moves the raft dragon: it eases sideways toward a target x and advances along z at the game's
 * current speed every frame. Enable registers the dragon with RaftCamera and RaftGame and starts
 * it in the middle lane. RaftCamera sets new targets and reads IsMoving to block input during a
 * slide.
 */
using UnityEngine;

public class RaftDragon : BaseDragon {
    private const float m_AnimStraight = 0.0f;
    private const float m_AnimLeft = 1.0f;
    private const float m_AnimRight = -1.0f;

    private Transform m_Transform;
    private float m_Target;
    [AnimatorParameter]
    public string m_Blend;
    /// <summary>
    /// Signed lateral velocity, smoothed toward the lateral speed in the direction of the target.
    /// </summary>
    private float m_CurrentSpeed = 5;
    private float m_LateralSpeed = 5;
    private bool m_IsMoving;

    public delegate void OnReadyEvent();

    public OnReadyEvent OnReady;

    private void Awake() {
        m_Transform = transform;
    }

    public override void Enable() {
        base.Enable();
        RaftCamera.Instance.RegisterDragon(this);
        RaftGame.Instance.RegisterDragon(m_Transform);
        m_LateralSpeed = RaftGame.Instance.m_DragonLateralSpeed;
        transform.position = RaftCamera.Instance.GetStartingPos();
        // Lanes are -offset, 0 and +offset, so x 0 is the middle lane, matching RaftGame's
        // starting lane index 1.
        SetTarget(0.0f);
    }

    private void Update() {
        if (!RaftGame.Exists()) {
            return;
        }
        Vector3 newPos = m_Transform.position;
        if (m_Target != m_Transform.position.x) {
            float diff = m_Target - m_Transform.position.x;
            // Within 0.05 of the target the wanted speed drops to 0, so the dragon coasts on
            // decaying speed instead of pushing on.
            float sign = Mathf.Sign(diff) * (Mathf.Abs(diff) < 0.05f ? 0 : 1);
            m_CurrentSpeed = Mathf.Lerp(m_CurrentSpeed, m_LateralSpeed * sign, 5.0f * Time.deltaTime);
            newPos.x += m_CurrentSpeed * Time.deltaTime;
            // Crossing the target snaps x onto it and clears m_IsMoving. While the dragon is short
            // of the target, m_IsMoving stays true.
            if ((diff < 0 && newPos.x < m_Target) || (diff > 0 && newPos.x > m_Target)) {
                newPos.x = m_Target;
                m_IsMoving = false;
            } else {
                m_IsMoving = true;
            }
        } else {
            m_CurrentSpeed = Mathf.Lerp(m_CurrentSpeed, 0, 5.0f * Time.deltaTime);
        }
        newPos.z += RaftGame.Instance.CurrentSpeed() * Time.deltaTime;
        m_Transform.position = newPos;
    }

    public bool IsMoving() {
        return m_IsMoving;
    }

    public void SetTarget(float i_Pos) {
        m_Target = i_Pos;
    }

    public void Release() {
        // Stops sideways travel by making the current x the target.
        m_Target = transform.position.x;
    }

    public void OnIdleEnter() {
        if (enabled) {
            RaftCamera.Instance.m_Log.GetComponent<Animator>().SetBool("ResetLog", true);
            RaftCamera.Instance.m_Log.GetComponent<Animator>().SetBool("TurnLT", false);
            RaftCamera.Instance.m_Log.GetComponent<Animator>().SetBool("TurnRT", false);
            GetComponent<Animator>().SetBool("TurnLT", false);
            GetComponent<Animator>().SetBool("TurnRT", false);
        }
    }
}
