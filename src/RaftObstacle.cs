/*
 * Obstacle data read by RaftLog. The type picks the hit sound, and m_GemsLost sets the gems
 * removed. EnableFX instantiates a new, unpooled impact effect at the obstacle's position.
 */
using DRAVATRO_Audio;
using UnityEngine;

public class RaftObstacle : MonoBehaviour {
    public enum Type { Log, Rock }

    public Type m_Type;
    public GameObject m_ImpactFX;
    public int m_GemsLost = 1;

    public void EnableFX() {
        if (m_ImpactFX != null) {
            GameObject FX = Instantiate(m_ImpactFX);
            FX.transform.position = transform.position;
        }
    }

    private void PoolOnDestroy() {
        if (m_ImpactFX != null) {
        }
    }

    public void ReturnToPool() {
        PoolManager.Instance.PoolObject(gameObject);
    }

}
