/// <summary>
/// Attaches itself to a bone using its configured ItemBoneInfo.
/// </summary>
public class BreathFX : GameItem
{
    public ItemBoneInfo m_BoneInfo;

    public override void AddInBone(UnityEngine.Transform i_Bone)
    {
        AddInBone_Internal(i_Bone, m_BoneInfo);
    }
}
