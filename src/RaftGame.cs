/*
 * Runs the raft training round: three lanes, forward speed, a stream of track chunks and the
 * obstacle slow-down. Start sets up the lanes and chunk parent and opens the HUD with pause
 * disabled. StartGameWait waits 3.5 s and runs the raft tutorial if it is not yet completed,
 * polling until it ends. It then starts the game and enables pause. Once the game has started and
 * a dragon is registered, Update keeps seven chunks ahead and pools the oldest. Every frame the
 * speed ratio eases back toward 1.
 */
using System.Collections;
using System.Collections.Generic;
using DRAVATRO_Audio;
using DRAVATRO_LayerWindow;
using UnityEngine;

public class RaftGame : BaseTraining<RaftGame> {
    [Header("Raft Game")]
    [Tag]
    public string m_CollectableTag = string.Empty;
    [Tag]
    public string m_CloudTag = string.Empty;
    [Tag]
    public string m_BigGemTag = string.Empty;
    public float m_ObstacleSpeedRatio = 0.1f;
    public float m_GameSpeedStart = 15.0f;
    public float m_GameSpeedEnd = 30.0f;

    public enum Direction { Left, Right }

    /// <summary>
    /// Lane x positions, indexed by m_ActualLane: 0 is left, 1 is middle, 2 is right.
    /// </summary>
    private float[] m_LanesPosition;
    public float m_LaneOffset;
    private int m_ActualLane;
    private bool m_GameStarted;
    public float m_DragonLateralSpeed;
    private List<Transform> m_CurrentChunks = new List<Transform>();
    private Transform m_Dragon;
    private Transform m_ChunkParent;
    public AnimationCurve m_SpeedCurve;
    private float m_CurrentSpeedRatio = 1.0f;

    private void Start() {
        Init();
        WindowManager.Instance.AddWindow(WindowID.ID.RaftHUDWindow);
        RaftHUDWindow window = (RaftHUDWindow)WindowManager.Instance.GetWindow(WindowID.ID.RaftHUDWindow);
        window.m_ButtonPause.GetComponent<EventButton>().disabled = true;
        MessageManager.AddListener("GameEnded", EndGame);
    }

    private void Init() {
        m_GameStarted = false;
        m_LanesPosition = new float[3] { -m_LaneOffset, 0.0f, m_LaneOffset };
        m_ActualLane = 1;
        m_ChunkParent = new GameObject("Chunk Parent").transform;
        m_ChunkParent.position = RaftCamera.Instance.transform.position + Vector3.forward * RaftCamera.Instance.m_DragonOffset.x;
        AudioManager.Instance.Play(AudioID_Global.gp_floating_log1);
    }

    protected override IEnumerator StartGameWait() {
        TutorialManager.Instance.StopTutorial(true);
        yield return new WaitForSeconds(3.5f);
        // Setting the state to Raft makes the loop below wait until the tutorial leaves that
        // state. If the tutorial is already completed, the loop is skipped.
        if (!TutorialManager.Instance.IsTutorialCompleted(TutorialState.Raft)) {
            TutorialManager.Instance.m_CurrentState = TutorialState.Raft;
        }

        while (TutorialManager.Instance.m_CurrentState == TutorialState.Raft) {
            yield return new WaitForSeconds(0.1f);
        }
        m_ActualLane = 1;
        m_GameStarted = true;
        RaftHUDWindow window = (RaftHUDWindow)WindowManager.Instance.GetWindow(WindowID.ID.RaftHUDWindow);
        window.PlayIn();
        window.m_ButtonPause.GetComponent<EventButton>().disabled = false;
    }

    protected override void Update() {
        if (m_GameStarted) {
            if (m_Dragon != null) {
                base.Update();
                UpdateMap();
            }
        }
        RestoreSpeedProgressive();
    }

    private void UpdateMap() {
        // Each new chunk is placed so its near edge meets the far edge of the last one. Example:
        // last at z 100 with depth 20 and a new depth of 10 gives z 100 + 10 + 5 = 115.
        while (m_CurrentChunks.Count < 7) {
            GameObject chunk = PoolManager.Instance.GetObjectForType(RandomChunk(Difficulty.None));
            chunk.transform.SetParent(m_ChunkParent);
            if (m_CurrentChunks.Count > 0) {
                RaftChunk thisChunk = chunk.GetComponent<RaftChunk>();
                RaftChunk lastChunk = m_CurrentChunks[m_CurrentChunks.Count - 1].GetComponent<RaftChunk>();
                thisChunk.transform.position = lastChunk.transform.position + Vector3.forward * lastChunk.m_Bounds.y / 2.0f + Vector3.forward * thisChunk.m_Bounds.y / 2.0f;
            } else {
                Vector3 startPos = RaftCamera.Instance.GetStartingPos();
                // The first chunk starts 20 ahead of the dragon, taking x and y from the camera's
                // starting point.
                startPos.z = m_Dragon.position.z + 20;
                chunk.transform.position = startPos;
            }
            // Init runs after positioning because it measures marker distance to the dragon and
            // lane thirds from world positions.
            chunk.GetComponent<RaftChunk>().Init();
            m_CurrentChunks.Add(chunk.transform);
        }
        if (m_CurrentChunks.Count > 0 && m_Dragon != null) {
            // At most one chunk is pooled per frame, once its centre is more than 10 behind the
            // dragon.
            if (m_CurrentChunks[0].position.z < m_Dragon.position.z - 10) {
                PoolManager.Instance.PoolObject(m_CurrentChunks[0].gameObject);
                m_CurrentChunks.RemoveAt(0);
            }
        }

    }

    public override void OnDestroy() {
        base.OnDestroy();
        AudioManager.Instance.Stop(AudioID_Global.gp_floating_log1);
        MessageManager.RemoveListener("GameEnded", EndGame);
    }

    public void RegisterDragon(Transform i_Dragon) {
        m_Dragon = i_Dragon;
    }

    public bool IsGameStarted() {
        return m_GameStarted;
    }

    public float CurrentSpeed() {
        // Example: start 15, end 30 and a curve value of 0.5 give 22.5; after an obstacle with
        // ratio 0.1 this becomes 2.25.
        return Mathf.Lerp(m_GameSpeedStart, m_GameSpeedEnd, m_SpeedCurve.Evaluate(GetProgress())) * m_CurrentSpeedRatio;
    }

    public float CurrentSpeedRatio() {
        return m_CurrentSpeedRatio;
    }

    public float DragonPosition() {
        if (m_Dragon != null) {
            return m_Dragon.position.z;
        }
        return 0.0f;
    }

    public void MoveDirection(Direction direction) {
        // Lane index stays within 0 to 2. A request past an edge plays no animation or sound.
        if (direction == Direction.Left && m_ActualLane > 0) {
            m_ActualLane--;
            m_Dragon.gameObject.GetComponent<Animator>().SetBool("TurnLT", true);
            RaftCamera.Instance.m_Log.GetComponent<Animator>().SetBool("TurnLT", true);
            AudioManager.Instance.Play(AudioID_Global.gp_switch_lane);
        } else if (direction == Direction.Right && m_ActualLane < 2) {
            m_ActualLane++;
            m_Dragon.gameObject.GetComponent<Animator>().SetBool("TurnRT", true);
            RaftCamera.Instance.m_Log.GetComponent<Animator>().SetBool("TurnRT", true);
            AudioManager.Instance.Play(AudioID_Global.gp_switch_lane);
        }
    }

    public float GetActualLanePosition() {
        return m_LanesPosition[m_ActualLane];
    }

    private void RestoreSpeedProgressive() {
        // Lerp with t = deltaTime closes about a 1/60 share of the gap each frame at 60 fps, so
        // roughly two thirds of the gap closes per second.
        m_CurrentSpeedRatio = Mathf.Lerp(m_CurrentSpeedRatio, 1, 1 * Time.deltaTime);
    }

    public void EnterObstacle() {
        // Overwrites the ratio instead of multiplying it, so repeated hits never slow the game
        // below m_ObstacleSpeedRatio.
        m_CurrentSpeedRatio = m_ObstacleSpeedRatio;
        VOManager.Instance.Play(AudioID_Global.id_Danger);
        m_Dragon.gameObject.GetComponent<Animator>().SetBool("Hurt", true);
        RaftCamera.Instance.m_Log.GetComponent<Animator>().SetBool("Hurt", true);
    }

    public void EndGame() {
        // Chunks are only hidden here, not returned to the pool.
        m_ChunkParent.gameObject.SetActive(false);
        AudioManager.Instance.Stop(AudioID_Global.gp_floating_log1);
    }
}
