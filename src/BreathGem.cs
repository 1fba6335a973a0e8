/*
 * A collectible thrown by BreathGame. Init resets it and launches it with an impulse and a random
 * spin. Update pools it and calls RemoveItem once it has been seen and then leaves view.
 * PointerPress is called each frame the pointer is over it and collects it after m_TouchTime
 * seconds of contact.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;
using DRAVATRO_Audio;

public class BreathGem : MonoBehaviour
{
    public enum State
    {
        Started,
        InScene,
        Finished
    }

    [Header("Design")]
    public float m_TouchTime;
    public int m_GemValue;

    [Header("References")]
    public GameObject m_HitFX;

    [Header("Physics")]
    public float m_MinRotX;
    public float m_MaxRotX, m_MinRotY, m_MaxRotY, m_MinRotZ, m_MaxRotZ, m_MinForceY, m_MaxForceY;
    public bool m_Add180;

    State m_State;

    float m_CurrentTouch;
    Rigidbody m_Rigidbody;
    Renderer m_Renderer;

    void Awake()
    {
        m_Rigidbody = GetComponent<Rigidbody>();
        m_Renderer = GetComponent<Renderer>();
    }

    public void Init(Vector3 i_StartPos, Vector3 i_StartForce)
    {
        m_State = State.Started;

        // Pooled objects keep their old motion, so velocities are zeroed before the new impulse.
        m_Rigidbody.velocity = Vector3.zero;
        m_Rigidbody.angularVelocity = Vector3.zero;

        m_CurrentTouch = m_TouchTime;

        // With m_Add180 set, a gem launched from x > 0 is mirrored on x and turned 180 degrees in
        // yaw.
        float l_Shift = (m_Add180 && i_StartPos.x > 0) ? 180 : 0;
        transform.localScale = new Vector3((m_Add180 && i_StartPos.x > 0) ? -1 : 1, 1, 1);

        m_Rigidbody.position = i_StartPos;
        m_Rigidbody.rotation = Quaternion.Euler(UnityEngine.Random.Range(m_MinRotX, m_MaxRotX), UnityEngine.Random.Range(m_MinRotY, m_MaxRotY) + l_Shift, UnityEngine.Random.Range(m_MinRotZ, m_MaxRotZ));
        m_Rigidbody.AddForce(i_StartForce, ForceMode.Impulse);
        m_Rigidbody.AddTorque(Vector3.up * UnityEngine.Random.Range(m_MinForceY, m_MaxForceY), ForceMode.Impulse);
    }

    void Update()
    {
        switch (m_State)
        {
            case State.Started:
                // Started waits for the first visible frame, so a gem spawned off screen is not
                // removed before it appears.
                if (m_Renderer.isVisible)
                {
                    AudioManager.Instance.Play(AudioID_Global.mg_target_in);
                    m_State = State.InScene;
                }
                break;
            case State.InScene:
                if (!m_Renderer.isVisible)
                {
                    m_State = State.Finished;
                }
                break;
            case State.Finished:
                BreathGame.Instance.RemoveItem();
                PoolManager.Instance.PoolObject(gameObject);
                break;
        }
    }

    public void PointerPress()
    {
        // Touch time drains only while pressed and refills only in Init, so short touches add up.
        m_CurrentTouch -= Time.deltaTime;
        if (m_CurrentTouch <= 0)
        {
            GameObject go = PoolManager.Instance.GetObjectForType(m_HitFX.name);
            go.transform.position = transform.position;

            // AddGems also lowers BreathGame's live count, so RemoveItem is not called on this
            // path.
            BreathGame.Instance.AddGems(m_GemValue);

            PoolManager.Instance.PoolObject(gameObject);
            AudioManager.Instance.Play(AudioID_Global.mg_target_hit);

            TutorialManager.Instance.ActionCompleted(TutorialAction.TapBalloon, 0);
            TutorialManager.Instance.ActionCompleted(TutorialAction.TapPinata, 0);
        }
    }
}
