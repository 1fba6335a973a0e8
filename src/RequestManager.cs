/*
 * Runs the pet's timed request cycle and decides when a finished activity counts as a granted
 * request. A state machine idles in None, counts down a random delay in Waiting, then enters Show,
 * which picks a request, shows the speech bubble and counts down again until the request lapses.
 * Activity is entered through ActivityStarted and left through ActivityFinished, which plays the
 * success bubble, XP orbs and sounds when the activity matches the request. When the Garden exits,
 * the request is stored per dragon and restored on the next Garden start, where successes earned
 * outside the Garden are credited.
 */
using UnityEngine;
using DRAVATRO_Audio;
using System.Collections.Generic;

public class RequestManager : Singleton<RequestManager>
{
    public enum RequestType
    {
        /// <summary>
        /// None is -1 so that Walk is 0 and a request cast to int indexes m_Sprites directly.
        /// </summary>
        None = -1,
        Walk,
        Poke,
        Rub,
        Feed,
        Flight,
        Breath,
        Fashion,
        Landscaping,
        Adventure,
        Raft,

        /// <summary>
        /// Count equals the number of real requests (10) and is the exclusive upper bound for the
        /// random pick in Enter_Show.
        /// </summary>
        Count
    };

    /// <summary>
    /// Activity has no callbacks registered, so the machine stays there until ActivityFinished,
    /// StopRequests-free paths or a scene change set another state.
    /// </summary>
    public enum State
    {
        None,
        Waiting,
        Show,
        Activity,
    }

    public delegate void OnRequestAsked(RequestType type);
    public delegate void OnRequestStopped();

    [Header("Visuals")]
    public GameObject m_BubblePrefab = null;
    [FollowEnum(typeof(RequestType), -1)]
    public Sprite[] m_Sprites = null;

    [Header("Request Values")]
    public float m_MinWaitTime;
    public float m_MaxWaitTime;

    public float m_MinShowTime;
    public float m_MaxShowTime;

    /// <summary>
    /// True from ShowBubble or a success animation until StopAnim or BubbleSuccess clears it; it
    /// decides whether RemoveBubble plays the out animation.
    /// </summary>
    private bool m_BubbleShown;
    public int m_RequestXP = 50;

    private RequestType m_CurrentRequest = RequestType.None;
    /// <summary>
    /// A matching success that finished outside the Garden, held here and replayed on the next
    /// Garden start.
    /// </summary>
    private RequestType m_CurrentRequestIfSuccessful = RequestType.None;
    /// <summary>
    /// Both this and m_MostRecentRequest are rejected by the random pick, so the same request is
    /// not asked twice in a row.
    /// </summary>
    private RequestType m_MostRecentActivity = RequestType.None;
    private RequestType m_MostRecentRequest = RequestType.None;

    /// <summary>
    /// Requests stored per dragon on Garden exit and removed again when that dragon's Garden
    /// starts.
    /// </summary>
    private Dictionary<DragonID, RequestType> m_DragonRequests = new Dictionary<DragonID, RequestType>();

    
    /// <summary>
    /// Guards the delayed FinishBubbleSuccess so that a success already consumed is not rewarded
    /// twice.
    /// </summary>
    private bool m_SuccessShown;

    public OnRequestAsked m_RequestAskedCallbacks;
    public OnRequestStopped m_RequestStoppedCallbacks;

    //StateMachine
    private bool m_ForceShow;
    /// <summary>
    /// Shared countdown, reset on entry to Waiting and to Show.
    /// </summary>
    private float m_Timer;
    private DRAVATRO_StateMachine.StateMachine m_SM;

    private RequestBubble m_Bubble;
    public RequestBubble Bubble { get { return m_Bubble; } }
    public RequestType CurrentRequest { get { return m_CurrentRequest; } }

    public override void Awake()
    {
        base.Awake();
        // Must run before StopRequests below, which reads m_SM.CurrentState.
        InitStateMachine();

        m_CurrentRequest = RequestType.None;

        m_Bubble = Object.Instantiate(m_BubblePrefab).GetComponent<RequestBubble>();
        // The bubble is created once and kept across scene loads, so it is reused for every
        // request.
        DontDestroyOnLoad(m_Bubble.gameObject);
        // m_BubbleShown is still false here, so this only notifies the stopped callbacks.
        RemoveBubble();

        StopRequests();
    }

    void Start()
    {
        // Gameflow must already exist when Start runs; the callback receives every state change
        // and filters Garden Start and Exit itself.
        Gameflow.Instance.RegisterCallbackAnyState(OnChangeScene);
    }

    void OnChangeScene(Gameflow.GameState i_State, Gameflow.CallbackType i_Type)
    {
        if (i_State == Gameflow.GameState.Garden && i_Type == Gameflow.CallbackType.Start)
        {
            DragonID myDragonID = DragonManager.Instance.CurrentDragon.m_DragonID;
            // Restores the request this dragon had when it left the Garden, or clears it if none
            // was stored.
            if (m_DragonRequests.ContainsKey(myDragonID))
            {
                m_CurrentRequest = m_DragonRequests[myDragonID];
                m_DragonRequests.Remove(myDragonID);
            }
            else
            {
                m_CurrentRequest = RequestType.None;
            }

            // ActivityFinished now runs in the Garden, so a stored success that still matches
            // takes the normal success path.
            if (m_CurrentRequestIfSuccessful != RequestType.None && m_CurrentRequest == m_CurrentRequestIfSuccessful)
            {
                ActivityFinished(m_CurrentRequest, true);
                m_CurrentRequestIfSuccessful = RequestType.None;
            }
            // The flag pair is set by ActivityStarted and the adventure flow; the current request
            // is forced to Adventure so that ActivityFinished matches it.
            if (DragonManager.Instance.CurrentDragon.m_AdventureRequest && DragonManager.Instance.CurrentDragon.m_AdventureCompleted)
            {
                m_CurrentRequest = RequestType.Adventure;
                ActivityFinished(RequestType.Adventure, true);
            }
        
            // Cleared on every Garden start so that an adventure is credited at most once.
            DragonManager.Instance.CurrentDragon.m_AdventureRequest = false;
            DragonManager.Instance.CurrentDragon.m_AdventureCompleted = false;
        }
        else if (i_State == Gameflow.GameState.Garden && i_Type == Gameflow.CallbackType.Exit)
        {
            m_Bubble.PlayOut();
            DragonID myDragonID = DragonManager.Instance.CurrentDragon.m_DragonID;
            // The request is stored before being cleared so that it comes back for the same
            // dragon.
            m_DragonRequests.Add(myDragonID, m_CurrentRequest);
            m_CurrentRequest = RequestType.None;
            // Waiting will not count down outside the Garden, so no new request appears until the
            // dragon returns.
            m_SM.SetState((int)State.Waiting);
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
    }

    void InitStateMachine()
    {
        m_SM = new DRAVATRO_StateMachine.StateMachine();

        m_SM.AddState((int)State.None);

        m_SM.AddState((int)State.Waiting);
        m_SM.AddCallback((int)State.Waiting, DRAVATRO_StateMachine.StateMachine.CallbackType.LOAD, Enter_Waiting);
        m_SM.AddCallback((int)State.Waiting, DRAVATRO_StateMachine.StateMachine.CallbackType.UPDATE, Update_Waiting);
        
        m_SM.AddState((int)State.Show);
        m_SM.AddCallback((int)State.Show, DRAVATRO_StateMachine.StateMachine.CallbackType.LOAD, Enter_Show);
        m_SM.AddCallback((int)State.Show, DRAVATRO_StateMachine.StateMachine.CallbackType.UPDATE, Update_Show);
        m_SM.AddCallback((int)State.Show, DRAVATRO_StateMachine.StateMachine.CallbackType.UNLOAD, Exit_Show);
        
        m_SM.AddState((int)State.Activity);
    }
    
    void Update()
    {
        m_SM.OnUpdate();
    }

    /// <summary>
    /// Does nothing during an activity or while a Rub, Poke or Feed request is pending, so those
    /// requests outlive the stop.
    /// </summary>
    public void StopRequests()
    {
        if (m_SM.CurrentState != (int)State.Activity && !IsNurture(m_CurrentRequest))
        {
            m_CurrentRequest = RequestType.None;
            m_SM.SetState((int)State.None);
            RemoveBubble();
        }
    }

    /// <summary>
    /// Restarts the countdown unless an activity is running; an already shown request is not
    /// removed.
    /// </summary>
    public void ContinueRequests()
    {
        if (m_SM.CurrentState != (int)State.Activity)
        {
            m_SM.SetState((int)State.Waiting);
        }
    }

    public RequestType GetRequest()
    {
        return m_CurrentRequest;
    }
    public void SetRequest(RequestType i_Type)
    {
        m_CurrentRequest = i_Type;
    }

    /// <summary>
    /// Enter_Show will skip the random pick and use i_Type, and Update_Show will not let it expire.
    /// </summary>
    public void ForceRequest(RequestType i_Type)
    {
        m_ForceShow = true;
        m_CurrentRequest = i_Type;
        m_SM.ForceSetState((int)State.Show);
    }

    public void ActivityStarted(RequestType i_Activity)
    {
        // Nurture activities only switch to Activity when they answer the current request, and the
        // bubble stays up.
        bool isNurture = IsNurture(i_Activity);
        if (isNurture)
        {
            if (m_CurrentRequest == i_Activity)
            {
                m_SM.SetState((int)State.Activity);
            }
        }
        else if (i_Activity != RequestType.None)
        {
            // The current request is kept so that ActivityFinished can still match it after the
            // bubble is removed.
            m_SM.SetState((int)State.Activity);
            RemoveBubble();
            if (i_Activity == m_CurrentRequest && i_Activity == RequestType.Adventure)
            {
                DragonManager.Instance.CurrentDragon.m_AdventureRequest = true;
            }
        }
        else
        {
            m_SM.SetState((int)State.Activity);
            m_CurrentRequest = RequestType.None;
            RemoveBubble();
        }
    }

    public void ActivityFinished(RequestType i_Activity, bool i_Successful)
    {
        // Outside the Garden a matching success is only recorded and i_Successful becomes false.
        // For example, a Flight request finished successfully in the Flight scene sets the stored
        // success to Flight and falls into the else branch below; the Garden start then restores
        // Flight and credits it.
        if (Gameflow.Instance.CurrentState != Gameflow.GameState.Garden)
        {
            DragonID myDragonID = DragonManager.Instance.CurrentDragon.m_DragonID;
            if (m_CurrentRequest == i_Activity || m_DragonRequests.ContainsKey(myDragonID))
            {
                if (i_Successful)
                {
                    m_CurrentRequestIfSuccessful = i_Activity;
                    i_Successful = false;
                }
            }
        }
        m_MostRecentActivity = i_Activity;
        if (m_CurrentRequest == i_Activity && i_Successful)
        {
            // This guard matters when both values are None: index -1 into m_Sprites would be out
            // of range.
            if (i_Activity != RequestType.None)
            {
                m_Bubble.SetSprite(m_Sprites[(int)m_CurrentRequest]);
            }

            m_SuccessShown = true;
            VOManager.Instance.Play(AudioID_Global.id_Success);
            AudioManager.Instance.Play(AudioID_Global.ui_request_done, null);
            // A hidden bubble plays the full success animation for 1.7 s, while a visible one
            // plays its out-success animation and finishes after 0.1 s.
            if (!m_BubbleShown)
            {
                m_BubbleShown = true;
                m_Bubble.PlaySuccess();
                // Invoked by method name, so renaming FinishBubbleSuccess breaks this call
                // silently.
                Invoke("FinishBubbleSuccess", 1.7f);
            }
            else
            {
                m_Bubble.PlayOutSuccess();
                Invoke("FinishBubbleSuccess", 0.1f);
            }
        }
        else if (!IsNurture(i_Activity))
        {
            m_SM.SetState((int)State.Waiting);
            RemoveBubble();
        }
    }

    void FinishBubbleSuccess()
    {
        // Skipped if the object was deactivated or BubbleSuccess already ran, so XP is spawned
        // once per success.
        if (gameObject.activeSelf && m_SuccessShown)
        {
            BubbleSuccess();
            m_SM.ForceSetState((int)State.Waiting);
        }
    }

    /// <summary>
    /// Spawns m_RequestXP worth of orbs (50 by default) and resets the request so that the next
    /// Show picks afresh.
    /// </summary>
    void BubbleSuccess()
    {
        if (m_SuccessShown)
        {
            m_Bubble.SpawnOrbs(m_RequestXP);

            m_BubbleShown = false;
            m_SuccessShown = false;
            m_CurrentRequest = RequestType.None;
        }
    }

    /// <summary>
    /// The caller must ensure m_CurrentRequest is not None, because it is used as a sprite index.
    /// </summary>
    void ShowBubble()
    {
        m_Bubble.SetSprite(m_Sprites[(int)m_CurrentRequest]);
        m_Bubble.PlayIn();
        m_BubbleShown = true;

    }

    void RemoveBubble()
    {
        // ReferenceEquals tests the plain reference and bypasses Unity's overloaded null check for
        // destroyed objects.
        if (!ReferenceEquals(m_Bubble, null) && m_BubbleShown)
        {
            m_Bubble.PlayOut();
            // Restarting the delay keeps m_BubbleShown true until 0.5 s after the latest out
            // animation.
            CancelInvoke("StopAnim");
            Invoke("StopAnim", 0.5f);
        }

        // Stopped callbacks fire on every call, even when no bubble was visible.
        if (m_RequestStoppedCallbacks != null) m_RequestStoppedCallbacks.Invoke();
    }

    void StopAnim()
    {
        m_BubbleShown = false;
    }

    void Enter_Waiting()
    {
        m_Timer = Random.Range(m_MinWaitTime, m_MaxWaitTime);
    }

    void Update_Waiting()
    {
        // The timer only decreases while every condition holds, so the countdown pauses during
        // tutorials, reward popups or while the dragon is unavailable.
        if (Gameflow.Instance.CurrentState == Gameflow.GameState.Garden && DragonManager.Instance.CurrentDragon.m_Hatched && Dragon.Exists())
            if (Dragon.Instance.Available() && TutorialManager.Instance.InTutorial() == false)
                if (DailyRewardManager.Instance.IsRewardShown() == false)
                    if ((m_Timer -= Time.deltaTime) < 0) m_SM.SetState((int)State.Show);
    }

    void Enter_Show()
    {
        if (!m_ForceShow)
        {

            // Candidates are drawn at random and re-rolled until one passes every filter. For
            // example, with last request Feed (3) and last activity Walk (0), any roll of 0 or 3
            // is drawn again.
            int newRequest = 0;
            int oldRequest = (int)m_MostRecentRequest;
            int oldActivity = (int)m_MostRecentActivity;
            bool landscapingEnable = true;
            // Landscaping is offered only if something was bought or the gems cover the cheapest
            // item; the same holds for Fashion below.
            if (DragonManager.Instance.m_BoughtLandscaping.Count == 0 &&
                DragonManager.Instance.Gems < DragonManager.Instance.LandscapingData.GetLowestPrice())
            {
                landscapingEnable = false;
            }
            bool fashionEnable = true;
            if (DragonManager.Instance.m_BoughtItems.Count == 0 &&
                DragonManager.Instance.Gems < DragonManager.Instance.FashionData.GetLowestPrice())
            {
                fashionEnable = false;
            }
            bool adventureEnable = true;
            if (!AdventureManager.Instance.AdventureAvailable())
            {
                adventureEnable = false;
            }
            bool raftEnable = true;
            // Raft requests need dragon level 9 or higher.
            if (DragonManager.Instance.CurrentDragon.CurrentLevel < 9)
            {
                raftEnable = false;
            }

            do
            {
                // Random.Range with ints excludes the maximum, so VERSION3 draws 0–9 including
                // Raft, and otherwise 0–8 without Raft.
                if (Singleton<ApplicationManager>.Instance.VERSION3)
                {
                    newRequest = Random.Range(0, (int)RequestType.Count);
                }
                else
                {
                    newRequest = Random.Range(0, (int)RequestType.Count - 1);
                }
            }
            while ((newRequest == oldRequest || newRequest == oldActivity) ||
                   (newRequest == (int)RequestType.Landscaping && !landscapingEnable) ||
                   (newRequest == (int)RequestType.Fashion && !fashionEnable) ||
                   (newRequest == (int)RequestType.Adventure && !adventureEnable) ||
                   (newRequest == (int)RequestType.Raft && !raftEnable));

            m_CurrentRequest = (RequestType)newRequest;
        }
        m_Timer = Random.Range(m_MinShowTime, m_MaxShowTime);

        // A forced None request shows nothing and returns to Waiting, but the sound, tutorial
        // notice and asked callbacks below still fire.
        if (m_CurrentRequest != RequestType.None)
        {
            m_MostRecentRequest = m_CurrentRequest;
            ShowBubble();
        }
        else
        {
            m_SM.SetState((int)State.Waiting);
        }
        AudioManager.Instance.Play(AudioID_Global.ui_request, null);

        TutorialManager.Instance.RequestAsked(m_CurrentRequest);
        if (m_RequestAskedCallbacks != null)
        {
            m_RequestAskedCallbacks(m_CurrentRequest);
        }
    }

    void Update_Show()
    {
        if (!m_ForceShow)
        {
            // On timeout the unanswered request lapses and a new wait begins.
            if ((m_Timer -= Time.deltaTime) < 0)
            {
                m_CurrentRequest = RequestType.None;
                m_SM.SetState((int)State.Waiting);
                RemoveBubble();
            }
        }
    }

    void Exit_Show()
    {
        // Runs on every exit from Show, so a forced request counts as forced only for one Show.
        m_ForceShow = false;

        TutorialManager.Instance.RequestFinished();

    }

    private bool IsNurture(RequestType i_Request)
    {
        return i_Request == RequestType.Rub ||
            i_Request == RequestType.Poke || i_Request == RequestType.Feed;
    }

    /// <summary>
    /// Returns true if any entry is Rub, Poke or Feed, and false for an empty list.
    /// </summary>
    private bool ContainsNurture(List<RequestType> i_Requests)
    {
        bool contains = false;

        foreach (RequestType request in i_Requests)
        {
            contains |= IsNurture(request);
        }

        return contains;
    }

    /// <summary>
    /// Maps a mini-game scene to the request it fulfils; Garden and any other state give None.
    /// </summary>
    private RequestManager.RequestType GetCorrespondingRequest(Gameflow.GameState i_State)
    {
        switch (i_State)
        {
            case Gameflow.GameState.Fashion:
                return RequestManager.RequestType.Fashion;
            case Gameflow.GameState.Landscaping:
                return RequestManager.RequestType.Landscaping;
            case Gameflow.GameState.Flight:
                return RequestManager.RequestType.Flight;
            case Gameflow.GameState.Breath:
                return RequestManager.RequestType.Breath;
            case Gameflow.GameState.Adventure:
                return RequestManager.RequestType.Adventure;
            case Gameflow.GameState.Raft:
                return RequestManager.RequestType.Raft;
        }
        return RequestManager.RequestType.None;
    }

}
