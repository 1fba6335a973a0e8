using System.Linq;
using UnityEngine;

public class ShadowDragon : GameItem {

    public ItemBoneInfo m_BoneInfo;
    
    public SpriteRenderer m_Sprite;
    public float m_MaxHeight = 0.75f;

    //Cache
    float m_DefaultAlpha = 0f;
    private Vector3 m_Offset;
    private Vector3 m_Pos = new Vector3(0f, 0.0175f, 0f);
    private Color m_Color = new Color(1f, 1f, 1f);
    private Transform m_Bone;
    private Transform m_Transform;

    void Awake() {
        m_Transform = transform;
        m_DefaultAlpha = m_Sprite.color.a;
    }

    public override void AddInBone(Transform i_Bone) {
        //Add the shadow to the correct bone
        AddInBone_Internal(i_Bone, m_BoneInfo);

        //Remove it from the bone and attach it to the gameObject, setting it to world space
        m_Bone = m_Transform.parent;
        m_Offset = m_Transform.localPosition;
        m_Transform.SetParent(null);
    }

    //Must be late so that the errors with X scale applied to Z doesn't happen
    void LateUpdate() {
        // Rotating the offset with the bone keeps the shadow under the same body point. y is
        // pinned just above the ground.
        Vector3 directionVector = m_Bone.rotation * m_Offset;

        m_Pos.x = m_Bone.position.x + directionVector.x;
        m_Pos.y = 0.05f;
        m_Pos.z = m_Bone.position.z + directionVector.z;

        //Ajust the shadow pos
        m_Transform.position = m_Pos;
        m_Transform.rotation = Quaternion.identity;

        //Static or dragon
        float clampedHeight = Mathf.Clamp(m_Bone.position.y, 0f, m_MaxHeight);

        //Alpha
        m_Color.a = m_DefaultAlpha * (m_MaxHeight - clampedHeight);
        m_Sprite.color = m_Color;

        //Scale 
        Vector3 targetScale = Vector3.one * (0.5f * (m_MaxHeight - clampedHeight) + 0.5f);
        m_Transform.localScale = targetScale;
    }
}
