/*
 * Spinning pickup. Init resets its yaw to m_Angle, and Update turns it about the up axis at
 * m_RotateSpeed degrees per second. RaftLog reads m_Value when the pickup is collected.
 */
using UnityEngine;

public class RaftGem : MonoBehaviour {
    private static RaftGem m_LastAdded;
    public float m_RotateSpeed = 5;
    public float m_RotationOffset = 0.05f;
    public float m_Angle = -40;
    public int m_Value = 1;
    private Transform m_Transform;

    private void Awake() {
        m_Transform = transform;
    }

    public void Init() {
        m_Transform.localRotation = Quaternion.Euler(0.0f, m_Angle, 0.0f);
    }

    private void Update() {
        m_Transform.Rotate(Vector3.up, m_RotateSpeed * Time.deltaTime);
    }

    public void ReturnToPool() {
        PoolManager.Instance.PoolObject(gameObject);
    }

}
