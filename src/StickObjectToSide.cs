/*
 * Snaps this object once, on Awake, to the chosen screen edge plus m_Offset, optionally measured
 * across the camera bounds.
 */
using UnityEngine;

public class StickObjectToSide : MonoBehaviour {

    public ScreenSide.Side m_Side;
    public float m_Offset;
    public bool m_UseCamBounds;

    void Awake() {
        if (m_UseCamBounds) {
            transform.position = ScreenSide.GetPositionUsingBounds(transform.position, m_Offset, m_Side, Camera.main, Singleton<NurtureCamera>.Instance.m_CamBounds);
        }
        else {
            transform.position = ScreenSide.GetPosition(transform.position, m_Offset, m_Side, Camera.main);
        }
    }
}
