/*
 * Turns taps and drags into lane changes for the raft dragon, and keeps the camera following it.
 * Awake subscribes to the finger input events and to the "GameEnded" message. RaftDragon.Enable
 * later calls RegisterDragon, and the follow and input code needs that dragon to be set. A tap
 * spawns a pooled click effect and then takes the same path as a drag. If the dragon is not
 * already moving and the game or the raft tutorial has started, the side of the click relative to
 * the dragon on screen picks a direction. RaftGame then shifts its lane, and the dragon gets that
 * lane's x as its target.
 */
using DRAVATRO_Audio;
using DRAVATRO_LayerWindow;
using UnityEngine;
using UnityEngine.EventSystems;

public class RaftCamera : Singleton<RaftCamera> {
    public FingerInput m_Input;
    public GameObject m_Log;
    public Vector3 m_DragonOffset = new Vector3(-5.0f, 0.0f, 15.0f);
    private Vector3 m_Target;
    private Vector3 m_StartingPos;
    private RaftDragon m_Dragon;
    private Transform m_Transform;
    private Transform m_DragonTrans;

    [Header("FX")]
    public GameObject m_ClickFX;

    public override void Awake() {
        base.Awake();
        m_Transform = transform;
        m_Input.Up += InputRelease;
        m_Input.Down_Evt += InputEnter;
        m_Input.Drag_Evt += InputPress;
        MessageManager.AddListener("GameEnded", RaftGameEnded);
        // Computed once here. RaftDragon.Enable places the dragon at this point, and RaftGame
        // builds its first chunk from it.
        m_StartingPos = transform.position + m_DragonOffset;
    }

    public void Start() {
        m_Log.transform.SetParent(Dragon.Instance.gameObject.transform);
        m_Log.transform.localPosition = Vector3.zero;
    }

    public override void OnDestroy() {
        MessageManager.RemoveListener("GameEnded", RaftGameEnded);
        if (m_Log != null) {
            m_Log.transform.SetParent(null);
        }
        base.OnDestroy();
    }

    private void LateUpdate() {
        if (m_DragonTrans != null) {
            // Follows the dragon along y and z but pins x to the offset's x. With the default
            // offset (-5, 0, 15), a dragon at z 100 puts the camera at z 85 and x -5.
            Vector3 newPos = m_DragonTrans.position - m_DragonOffset;
            newPos.x = m_DragonOffset.x;
            m_Transform.position = newPos;
        }
    }

    private void ChangeTarget(Vector3 clickPosition) {
        Vector3 dragonScreenPosition = Camera.main.WorldToScreenPoint(m_Dragon.transform.position);
        RaftGame.Direction direction = RaftGame.Direction.Left;
        // A click exactly at the dragon's screen x counts as Right.
        if (clickPosition.x >= dragonScreenPosition.x) {
            direction = RaftGame.Direction.Right;
        }
        RaftGame.Instance.MoveDirection(direction);
        m_Dragon.SetTarget(RaftGame.Instance.GetActualLanePosition());
    }

    private void PoolFX(GameObject i_Object) {
        PoolManager.Instance.PoolObject(i_Object);
    }

    private bool m_FirstInput = true;

    private void InputEnter(PointerEventData i_Data) {
        Vector3 pos = Camera.main.ScreenToWorldPoint(new Vector3(i_Data.position.x, i_Data.position.y, 20));
        GameObject new_fx = PoolManager.Instance.GetObjectForType(m_ClickFX.name, pos, m_ClickFX.transform.rotation);
        // The pooled effect comes back to the pool through PoolFX when its AutoDestructFX
        // finishes.
        new_fx.GetComponent<AutoDestructFX>().m_OnDestruction += PoolFX;
        InputPress(i_Data);
    }

    private void InputPress(PointerEventData i_Data) {
        // Ignores input while the dragon is still sliding toward its last target, so one lane
        // change completes before the next.
        if (RaftGame.Exists() && TutorialManager.Exists()) {
            if (!m_Dragon.IsMoving()) {
                if (RaftGame.Instance.IsGameStarted() || (TutorialManager.Instance.InTutorial() && (((RaftTutorial) TutorialManager.Instance.GetTutorial()).m_Started))) {
                    // Only the first accepted input reports RaftMoved to the tutorial.
                    if (m_FirstInput) {
                        TutorialManager.Instance.ActionCompleted(TutorialAction.RaftMoved);
                        m_FirstInput = false;
                    }
                    ChangeTarget(i_Data.pointerCurrentRaycast.screenPosition);
                }
            }
        }
    }

    private void InputRelease() {
    }

    public void RegisterDragon(RaftDragon i_Dragon) {
        m_Dragon = i_Dragon;
        m_DragonTrans = m_Dragon.transform;
    }

    public Vector3 GetStartingPos() {
        return m_StartingPos;
    }

    private void RaftGameEnded() {
        // Detaching all three handlers stops any further lane input once the round ends.
        m_Input.Up -= InputRelease;
        m_Input.Down_Evt -= InputEnter;
        m_Input.Drag_Evt -= InputPress;
    }
}
