/*
 * Spawns one tree as this object's child on Awake: the special-occasion tree during an occasion,
 * otherwise the m_Trees entry indexed by the current dragon's ID.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SwitchFruitTree : MonoBehaviour {

    public ResourcesAsset[] m_Trees;
    public ResourcesAsset m_SpecialOccasion;

    void Awake() {

        GameObject obj;

        if (DragonManager.Instance.m_SpecialOccasion != SpecialOccasion.None) {
            obj = m_SpecialOccasion.Instantiate();
        }
        else {
            obj = m_Trees[(int)DragonManager.Instance.CurrentDragon.m_DragonID].Instantiate();
        }

        obj.transform.SetParent(transform, false);
    }
}
