/*
 * Spins an object about its local up axis when TouchedFloor is called, slowing each frame toward a
 * floor speed until reset.
 */
using UnityEngine;

public class SpinGem : MonoBehaviour {

    #region sections
    public float m_MaxSpeed = 25.0f;
    public float m_MinSpeed = 5.0f;
    public float m_Decceleration = 0.98f;
    #endregion

    float m_Speed = 0.0f;
    float m_Direction = 1;
    Transform m_Transform;

    void Awake() {
        m_Transform = transform;
    }

    void Update() {
        if (m_Speed != 0) {
            m_Transform.Rotate( Vector3.up, m_Speed * m_Direction * Time.deltaTime );
            // The per-frame multiply ties the decay to frame rate, and the clamp keeps it spinning
            // at m_MinSpeed until ResetValues zeroes it.
            m_Speed = Mathf.Clamp( m_Speed * m_Decceleration, m_MinSpeed, m_MaxSpeed );
        }
    }

    public void TouchedFloor() {
        m_Speed = m_MaxSpeed * Random.Range(0.8f, 1.0f);
        m_Direction = Mathf.Sign( Random.Range( -5f, 5f ) );
    }

    public void ResetValues() {
        m_Speed = 0.0f;
    }
}
