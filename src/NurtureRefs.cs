using DRAVATRO_Audio;
using UnityEngine;

/// <summary>
/// References that are needed by other scripts during the Nurture state
/// </summary>
public class NurtureRefs : Singleton<NurtureRefs> {

    [Header("References")]
    public Transform m_Shadow;
    public ResourcesAsset m_TickleFx;
    [HideInInspector]
    public PlayAnimator m_TickleFXInstance;
    public ResourcesAsset m_PokeFx;
    [HideInInspector]
    public GameObject m_PokeFXInstance;

    public override void Awake() {
        base.Awake();

        //Tickletickle
        m_TickleFXInstance = m_TickleFx.Instantiate().GetComponent<PlayAnimator>();
        // Parked far from the scene until first positioned by a rub.
        m_TickleFXInstance.position = Vector3.right * 1000f;

        //Poke stars
        m_PokeFXInstance = m_PokeFx.Instantiate();
        m_PokeFXInstance.transform.position = Vector3.right * 1000f;
        m_PokeFXInstance.SetActive(false);
    }

    void Start () {
        // The dragon must exist before the shadow is attached to its transform below.
        DragonManager.Instance.SpawnDragon();

        //Always spawn the shadow, then attach it to the dragon's bone so that it follows the dragon
        m_Shadow = Instantiate(m_Shadow);
        m_Shadow.GetComponent<ShadowDragon>().AddInBone(Dragon.Instance.transform);

		// Start ambiance loop
		AudioManager.Instance.Play(AudioID_Global.mi_ambiance);

    }

    public override void OnDestroy() {
        base.OnDestroy();

        // Saves once more on teardown if the save manager still exists.
        if (SaveGameManager.Exists()) {
            SaveGameManager.Instance.SaveAllData();
        }
    }

}
