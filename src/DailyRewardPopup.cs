/*
 * A daily-reward slot reel: a row of reward displays scrolls right, and any display that passes a
 * right edge wraps to the left end, so the rewards cycle through the list. Awake picks a random
 * starting reward and fills the displays. OnClickStart speeds the reel up to a top speed and then
 * enables the stop button. OnClickStop slows it to zero, after which WindowIdle slides the display
 * nearest the origin onto x = 0, and two seconds later GiveReward grants that display's reward and
 * closes the window. When the window closes, the HUD is reactivated and an uncollected reward is
 * reported if none was given.
 */
using UnityEngine;
using System;
using DRAVATRO_Audio;
using DRAVATRO_LayerWindow;

public class DailyRewardPopup : Window
{
    /// <summary>
    /// One entry of the cyclic reward list. SetReward shows an orb icon chosen by m_Count for the
    /// Orb type, and for every other type it shows the gem sprite with "+count".
    /// </summary>
    [Serializable]
    public class RewardInfo
    {
        public Collectable.Type m_Type;
        public int m_Count;
    }

    [Serializable]
    public class RewardDisplayInfo
    {
        public Transform m_Transform;
        public UnityEngine.UI.Image m_Icon;
        public TMPro.TextMeshProUGUI m_Count;

        /// <summary>
        /// Index into m_Rewards of the reward this display shows, set by SetReward. It stays -1
        /// until SetReward first runs.
        /// </summary>
        [HideInInspector]
        public int m_RewardID = -1;
        /// <summary>
        /// The display's x on the previous frame, used to detect when it crosses m_PosMoveItems. It
        /// starts at 5000 so the first frame can never count as a crossing.
        /// </summary>
        [HideInInspector]
        public float m_LastPos = 5000f;
    }

    [Tooltip("Minimum 7 elements !!!"), SerializeField]
    public RewardInfo[] m_Rewards;
    [SerializeField]
    public RewardDisplayInfo[] m_RewardDisplays;
    [SerializeField]
    public TMPro.TextMeshProUGUI m_Title;
    [SerializeField]
    public TMPro.TextMeshProUGUI m_Text;
    [SerializeField]
    public EventButton m_BtnStop;
    [SerializeField]
    public EventButton m_BtnStart;
    [SerializeField]
    public Sprite m_GemSprite;

    [Header("Items"), SerializeField]
    public Transform m_TopItem;
    [SerializeField]
    public Transform m_BottomItem;
    [SerializeField]
    public RectTransform m_ButtonPos;

    /// <summary>
    /// The reward index just before the first display's. SetRewards starts at the next one.
    /// </summary>
    private int m_CurrentFirstReward;
    private float m_Speed;
    /// <summary>
    /// The right wrap edge, set once in Awake.
    /// </summary>
    private float m_MaxPos;
    private bool m_Started;
    private bool m_Stopped;
    private bool m_FinishMove;
    private bool m_RewardGiven;
    private float m_SpeedItems;
    private float m_PosMoveItems;
    /// <summary>
    /// Tilt state of the pointer items: 0 is at rest, 1 is tilting up, and -2 is swinging back at
    /// twice the rate.
    /// </summary>
    private float m_Direction;

    /// <summary>
    /// Speeds are in local units per second, and rates in units per second squared. Starting from 0
    /// at m_SpeedStart 500, the reel reaches 1100 in 2.2 s, and stopping at m_SpeedStop takes the
    /// same time.
    /// </summary>
    private float m_TopSpeed = 1100;
    private float m_MinSpeed = 150;
    private float m_SpeedStop = 500;
    private float m_SpeedStart = 500;
    private float m_ItemWidth = 130;
    private float m_MaxRotation = 25;
    private Vector3 m_CurrentRotation = Vector3.zero;

    protected override void Awake()
    {
        base.Awake();

        TutorialManager.Instance.EnterDailyReward();

        if (WindowManager.Instance.GetWindow(WindowID.ID.HUDWindow) != null)
            (WindowManager.Instance.GetWindow(WindowID.ID.HUDWindow) as HUDWindow).Activate(false);

        // This assumes the last array entry is the rightmost display at Awake. For example, if it
        // sits at x = 390, displays wrap once they reach 520.
        m_MaxPos = m_RewardDisplays[m_RewardDisplays.Length - 1].m_Transform.localPosition.x + m_ItemWidth;
        // Half an item width (65). A display crossing this x starts a pointer tilt.
        m_PosMoveItems = m_ItemWidth / 2;

        // The integer Range excludes its upper bound, so the result is a valid index from 0 to
        // Length - 1.
        m_CurrentFirstReward = UnityEngine.Random.Range(0, m_Rewards.Length);
        SetRewards();

        m_Title.text = LocalizationManager.Instance.GetString(LocID.id_NewDaily_Spin_Standard_Title);
        m_Text.text = LocalizationManager.Instance.GetString(LocID.id_DailyReward_Instruction01);

        // The voice line plays only when the daily-rewards tutorial step is not the current state.
        if (TutorialManager.Instance.m_CurrentState != TutorialState.DailyRewards)
        {
            VOManager.Instance.Play(AudioID_Global.id_DailyReward);
        }
    }

    /// <summary>
    /// When this returns false, WindowIdle closes the window. FirstItem and CenterItem can be null
    /// when no display lies within their 500-unit limits.
    /// </summary>
    bool AllMembersSet()
    {
        if (m_Text != null &&
            m_BtnStop != null &&
            m_TopItem != null &&
            m_BottomItem != null &&
            m_RewardDisplays != null &&
            FirstItem != null &&
            CenterItem != null)
            return true;
        return false;
    }

    protected override void WindowIdle()
    {
        base.WindowIdle();

        if (!System.Object.Equals(this, null) && AllMembersSet())
        {
            // Start phase. Speed grows each frame, and once it passes the top speed it is clamped,
            // the stop button and second instruction are shown, and the start phase ends.
            if (m_Started && m_Speed < m_TopSpeed)
            {
                m_Speed += Time.deltaTime * m_SpeedStart;

                if (m_Speed > m_TopSpeed)
                {
                    m_Text.text = LocalizationManager.Instance.GetString(LocID.id_DailyReward_Instruction02);
                    m_BtnStop.disabled = false;
                    m_Speed = m_TopSpeed;
                    m_Started = false;
                }
            }

            // The pointer tilts at speed/5 degrees per second, but never slower than m_MinSpeed/5.
            // At 1100 that is 220°/s, so 25° is reached in about 0.11 s. The top and bottom items
            // turn in opposite directions.
            if (m_Direction != 0)
            {
                if (m_Speed > m_MinSpeed)
                {
                    m_SpeedItems = Time.deltaTime * m_Speed / 5;
                }
                else
                {
                    m_SpeedItems = Time.deltaTime * m_MinSpeed / 5;
                }

                m_CurrentRotation.z += m_SpeedItems * m_Direction;

                if (m_CurrentRotation.z >= m_MaxRotation)
                {
                    m_Direction = -2;
                }

                // Going below zero ends the swing back, and the pointer rests flat until the next
                // crossing.
                if (m_CurrentRotation.z < 0)
                {
                    m_CurrentRotation.z = 0;
                    m_Direction = 0;
                }

                Quaternion rotation = Quaternion.Euler(m_CurrentRotation);
                m_TopItem.rotation = rotation;
                rotation = Quaternion.Euler(0, 0, -m_CurrentRotation.z);
                m_BottomItem.rotation = rotation;
            }

            if (m_Stopped)
            {
                m_Speed -= Time.deltaTime * m_SpeedStop;

                if (m_Speed < 0)
                    m_Speed = 0;
            }

            // While moving, every display shifts right by the same step, so their spacing is kept.
            if (m_Speed > 0)
            {
                float speed = Time.deltaTime * m_Speed;

                for (int i = 0; i < m_RewardDisplays.Length; i++)
                {
                    // Building p from zero resets y and z to 0 on each move.
                    Vector3 p = Vector3.zero;
                    p.x = m_RewardDisplays[i].m_Transform.localPosition.x + speed;
                    m_RewardDisplays[i].m_Transform.localPosition = p;

                    if (m_RewardDisplays[i].m_Transform.localPosition.x >= m_MaxPos)
                    {
                        RewardDisplayInfo first = FirstItem;
                        // A display that passes m_MaxPos wraps to one item width left of the
                        // leftmost display, so the reel loops without gaps. A leftmost display
                        // later in the list has not moved yet this frame, so its step is added.
                        p.x = first.m_Transform.localPosition.x - m_ItemWidth + (Array.IndexOf(m_RewardDisplays, first) > i ? speed : 0);
                        m_RewardDisplays[i].m_Transform.localPosition = p;

                        // The wrapped display takes the reward before the leftmost one's, so
                        // rewards stay consecutive along the reel. For example, with 8 rewards, if
                        // the leftmost shows 0, the wrapped display shows 7.
                        int r = first.m_RewardID;
                        r--;

                        if (r < 0)
                            r = m_Rewards.Length - 1;

                        SetReward(m_RewardDisplays[i], r);
                    }

                    if (m_RewardDisplays[i].m_Transform != null)
                    {
                        // A crossing is last-frame x below 65 and current x at or above it. The
                        // arrow sound plays only when the pointer was at rest, so overlapping
                        // crossings don't repeat it.
                        if (m_RewardDisplays[i].m_LastPos < m_PosMoveItems)
                        {
                            if (m_RewardDisplays[i].m_Transform.localPosition.x >= m_PosMoveItems)
                            {
                                if (m_Direction == 0)
                                    DRAVATRO_Audio.AudioManager.Instance.Play(DRAVATRO_Audio.AudioID_Global.ui_daily_arrow, null);

                                m_Direction = 1;
                            }
                        }

                        m_RewardDisplays[i].m_LastPos = m_RewardDisplays[i].m_Transform.localPosition.x;
                    }
                }
            }
            else if (m_FinishMove)
            {
                // After speed reaches zero, the whole row glides at m_MinSpeed toward the side
                // that brings the centre display to 0. At 60 fps that is 2.5 units per frame.
                Transform t = CenterItem.m_Transform;
                float tx = t.localPosition.x;

                float speed = Time.deltaTime * m_MinSpeed;

                if (tx > 0)
                    speed = Time.deltaTime * -m_MinSpeed;

                Vector3 pp = Vector3.zero;
                pp.x = t.localPosition.x + speed;

                // Within one step of the centre, the last step is exactly -x, so the centre display
                // lands on 0 (a fixed 2 units is less than a step at 30 fps, 5 units, and the display
                // could swing round 0 for ever). The reward follows 2 seconds later, and Invoke finds GiveReward
                // by name.
                if (Vector3.Distance(Vector3.zero, pp) < Mathf.Abs(speed))
                {
                    speed = -t.localPosition.x;

                    m_FinishMove = false;
                    Invoke("GiveReward", 2);
                }

                for (int i = 0; i < m_RewardDisplays.Length; i++)
                {
                    Vector3 p = Vector3.zero;

                    if (m_RewardDisplays[i].m_Transform != null)
                    {
                        p.x = m_RewardDisplays[i].m_Transform.localPosition.x + speed;
                        m_RewardDisplays[i].m_Transform.localPosition = p;

                        if (m_RewardDisplays[i].m_Transform.localPosition.x >= m_MaxPos)
                        {
                            RewardDisplayInfo first = FirstItem;
                            // Unlike the main loop, this wrap adds no step correction for a
                            // leftmost display later in the list.
                            p.x = first.m_Transform.localPosition.x - m_ItemWidth;
                            m_RewardDisplays[i].m_Transform.localPosition = p;

                            int r = first.m_RewardID;
                            r--;

                            if (r < 0)
                                r = m_Rewards.Length - 1;

                            SetReward(m_RewardDisplays[i], r);
                        }
                    }
                }
            }
        }
        else
        {
            Close(false);
        }
    }

    /// <summary>
    /// Leftmost display, judged only among those with x below 500. It returns null if none
    /// qualifies.
    /// </summary>
    private RewardDisplayInfo FirstItem
    {
        get
        {
            RewardDisplayInfo r = null;
            float min = 500;

            for (int i = 0; i < m_RewardDisplays.Length; i++)
            {
                if (m_RewardDisplays[i].m_Transform.localPosition.x < min)
                {
                    min = m_RewardDisplays[i].m_Transform.localPosition.x;
                    r = m_RewardDisplays[i];
                }
            }
            return r;
        }
    }

    /// <summary>
    /// The display closest to the local origin within 500 units, or null if none is that close.
    /// </summary>
    private RewardDisplayInfo CenterItem
    {
        get
        {
            RewardDisplayInfo r = null;
            float min = 500;

            for (int i = 0; i < m_RewardDisplays.Length; i++)
            {
                float d = Vector3.Distance(Vector3.zero, m_RewardDisplays[i].m_Transform.localPosition);

                if (d < min)
                {
                    min = d;
                    r = m_RewardDisplays[i];
                }
            }

            return r;
        }
    }

    /// <summary>
    /// Display i gets reward (m_CurrentFirstReward + i + 1) mod the list length. For example, a
    /// start of 6 with 7 rewards gives 0, 1, 2, and so on.
    /// </summary>
    private void SetRewards()
    {
        int first = m_CurrentFirstReward;

        for (int i = 0; i < m_RewardDisplays.Length; i++)
        {
            first++;

            if (first > m_Rewards.Length - 1)
                first = 0;

            SetReward(m_RewardDisplays[i], first);
        }
    }

    private void SetReward(RewardDisplayInfo display, int rewardID)
    {
        if (m_Rewards[rewardID].m_Type == Collectable.Type.Orb)
        {
            display.m_Count.text = string.Empty;
            display.m_Icon.sprite = AssetRefs.Instance.GetOrbIcon(m_Rewards[rewardID].m_Count, true);
        }
        else
        {
            display.m_Count.text = "+" + m_Rewards[rewardID].m_Count.ToString();
            display.m_Icon.sprite = m_GemSprite;
        }

        display.m_RewardID = rewardID;
    }

    /// <summary>
    /// Runs through Invoke after the reel settles. It grants the reward only when the dragon,
    /// reward manager and voice manager instances exist.
    /// </summary>
    private void GiveReward()
    {
        if (Dragon.Exists() && DailyRewardManager.Exists() && VOManager.Exists())
        {
            RewardInfo info = m_Rewards[CenterItem.m_RewardID];

            Dragon.Instance.SpawnCollectables(info.m_Type, info.m_Count);
            DailyRewardManager.Instance.CollectReward();

            // Setting this keeps WindowClosed from reporting the reward as not collected.
            m_RewardGiven = true;

            VOManager.Instance.PlayGeneric(AudioID_Global.id_Happiness);

            Close(false);
        }
    }

    /// <summary>
    /// Setting both flags makes WindowIdle first slow the reel to zero, then centre the nearest
    /// display.
    /// </summary>
    public void OnClickStop()
    {
        TutorialManager.Instance.ActionCompleted(TutorialAction.RewardStop);

        m_BtnStop.disabled = true;
        m_Stopped = true;
        m_FinishMove = true;
    }

    /// <summary>
    /// The stop button stays disabled until the start phase reaches top speed. m_Direction = 1
    /// gives an initial pointer tilt.
    /// </summary>
    public void OnClickStart()
    {
        TutorialManager.Instance.ActionCompleted(TutorialAction.RewardStart);

        m_Text.text = string.Empty;
        m_BtnStop.disabled = true;
        m_Direction = 1;
        m_BtnStart.gameObject.SetActive(false);
        m_Started = true;
    }

    protected override void WindowClosed()
    {
        base.WindowClosed();

        if (WindowManager.Instance.GetWindow(WindowID.ID.HUDWindow) != null)
            (WindowManager.Instance.GetWindow(WindowID.ID.HUDWindow) as HUDWindow).Activate(true);

        // Any close before GiveReward succeeds, including the back button, reports the reward as
        // not collected.
        if (!m_RewardGiven)
        {
            DailyRewardManager.Instance.RewardNotCollected();
        }
    }

    /// <summary>
    /// Inside a tutorial, the tutorial is quit before closing. The result true reports the back
    /// press as handled.
    /// </summary>
    public override bool OnBackButton()
    {
        if (TutorialManager.Instance.InTutorial())
            (TutorialManager.Instance.GetTutorial() as DailyRewardsTutorial).Quit();

        Close(false);
        return true;
    }
}
