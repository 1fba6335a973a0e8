/*
 * On Awake, places a sprite at a screen edge, pulled inward by half its width, plus an extra
 * offset.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class StickSpriteToSide : MonoBehaviour {

    public ScreenSide.Side m_Side;
    public float m_ExtraOffset;
    public bool m_UseCamBounds;

    void Awake() {
        SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
        Bounds bounds = new Bounds(spriteRenderer.sprite.bounds.center, spriteRenderer.sprite.bounds.size);
        bounds.size = Vector3.Scale(bounds.size, transform.localScale);

        if (m_UseCamBounds) {
            // The offset is −width/2 + extra: a 2-unit sprite at scale 1.5 is 3 wide, so either
            // side moves it 1.5 inward; only localScale is applied.
            transform.position = ScreenSide.GetPositionUsingBounds(transform.position, bounds.size.x / -2 + m_ExtraOffset, m_Side, Camera.main, Singleton<NurtureCamera>.Instance.m_CamBounds);
        }
        else {
            transform.position = ScreenSide.GetPosition(transform.position, bounds.size.x / -2 + m_ExtraOffset, m_Side, Camera.main);
        }
    }
}
