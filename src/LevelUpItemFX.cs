/*
 * Flies a newly chosen item's icon from the level-up popup to the HUD fashion button. A state
 * machine runs In (entry animation), Idle (the flight) and Out (exit animation); FinishedIn and
 * FinishedOut move it on. Leaving Out tells the popup the effect is done and destroys the object a
 * second later. Awake reads the target from HUDWindow.Instance, so the HUD must exist when the
 * effect is created.
 */
using UnityEngine;
using DRAVATRO_StateMachine;
using DRAVATRO_LayerWindow;
using DRAVATRO_Audio;


public class LevelUpItemFX : MonoBehaviour
{
    // STATES
    public enum State { None, In, Idle, Out }

    [AnimatorParameter] public string m_In, m_Out;

    public Transform m_IconHolder;


    float m_MoveSpeed;
    Vector3 m_Target;

    StateMachine m_SM;
    Animator m_Animator;
    Transform m_Transform;


    void Awake()
    {
        m_Transform = GetComponent<RectTransform>();
        m_Animator = GetComponent<Animator>();
        // Captured once; the effect does not follow the button if the button moves later.
        m_Target = HUDWindow.Instance.m_FashionBtn.position;
        this.InitStateMachine();
    }

    private void InitStateMachine()
    {
        m_SM = new StateMachine();
        m_SM.AddState((int)State.None);

        m_SM.AddState((int)State.In);
        m_SM.AddCallback((int)State.In, StateMachine.CallbackType.LOAD, EnterIn);


        m_SM.AddState((int)State.Idle);
        m_SM.AddCallback((int)State.Idle, StateMachine.CallbackType.LOAD, EnterIdle);
        m_SM.AddCallback((int)State.Idle, StateMachine.CallbackType.UPDATE, UpdateIdle);

        m_SM.AddState((int)State.Out);
        m_SM.AddCallback((int)State.Out, StateMachine.CallbackType.LOAD, EnterOut);
        m_SM.AddCallback((int)State.Out, StateMachine.CallbackType.UNLOAD, ExitOut);

        m_SM.SetState((int)State.In);
    }

    void Update()
    {
        m_SM.OnUpdate();
    }

    // STATES

    private void EnterIn()
    {
        m_Animator.SetTrigger(m_In);
    }

    // CALLBACKS

    private void FinishedIn()
    {
        m_SM.SetState((int)State.Idle);
    }

    // IDLE

    private void EnterIdle()
    {
        // Speed is half the start distance per second, so every flight takes about two seconds.
        // E.g. 600 units away moves at 300 per second. Measured here, once LevelUpItem has placed
        // the effect where its item stood.
        m_MoveSpeed = (m_Target - m_Transform.position).magnitude * 0.5f;
        AudioManager.Instance.Play(AudioID_Global.ui_item_added);
    }

    private void UpdateIdle()
    {
        m_Transform.position = Vector3.MoveTowards(m_Transform.position, m_Target, m_MoveSpeed * Time.deltaTime);

        // Squared distance under 0.1, that is within about 0.32 units of the target.
        if ((m_Transform.position - m_Target).sqrMagnitude < 0.1f)
        {
            m_SM.SetState((int)State.Out);
        }
    }

    // OUT

    private void EnterOut()
    {
        m_Animator.SetTrigger(m_Out);

        if (HUDWindow.Instance != null)
        {
            // Starts the HUD's new-item effect as the icon arrives.
            HUDWindow.Instance.ActivateNewItemFX();
        }
    }

    private void ExitOut()
    {
        // Runs when FinishedOut switches the machine from Out to None; the object is destroyed one
        // second later.
        LevelUpPopup l_Popup = (LevelUpPopup)WindowManager.Instance.GetWindow(WindowID.ID.LevelUpPopup);
        l_Popup.NewItemFXFinished();

        Destroy(gameObject, 1.0f);
    }

    private void FinishedOut()
    {
        m_SM.SetState((int)State.None);
    }
}
