/*
 * Runs the breath mini-game, where holding a finger on flying gems collects them. Start adds one
 * random large item to the spawn lists, caps live items by level, lowers gravity and opens the
 * HUD. StartGameWait spawns tutorial items if needed, then starts the round. Update spawns gems
 * faster as the round progresses, and each frame it raycasts from the held pointer so touched gems
 * count down and the dragon aims. SpawnItem raises m_NbItems, and AddGems and RemoveItem lower it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;
using System.Collections;
using System.Collections.Generic;
using DRAVATRO_LayerWindow;
using DRAVATRO_Audio;

public class BreathGame: BaseTraining<BreathGame>
{
    [Header("Breath Game")]
    public float m_StopSpawn = 3;
    public float m_MinDelayStart = 1, m_MaxDelayStart = 3, m_MinDelayEnd = 0.25f, m_MaxDelayEnd = 1;
    public int m_1To4MaxItems = 3, m_5To7MaxItems = 5, m_8To10MaxItems = 7;
    public ItemInfo[] m_LargeItems;
    public float m_Gravity = -9.81f;
    public Bounds m_BottomArea, m_LeftArea, m_RightArea, m_ReceptionArea;

    [Header("References")]
    public FingerInput m_Input;
    public LayerMask m_ItemLayer;
    public Transform m_DragonPos;

    /// <summary>
    /// Gates spawning and the clock in Update. It stays false until StartGameWait finishes.
    /// </summary>
    bool m_GameStarted;
    /// <summary>
    /// Guard against repeated down or up events, so the dragon gets one BeginDrag and one EndDrag
    /// per touch.
    /// </summary>
    bool m_CalledBeginDrag, m_CalledEndDrag;
    int m_NbItems, m_MaxItems;
    float m_Timer;

    Vector3 m_PrevGravity;
    PointerEventData m_PointerData;
    Transform m_ItemParent;
    BreathDragon m_Dragon;

    void Start()
    {
        // Only one large item, chosen once per round, joins the lists that RandomChunk draws from.
        int l_RandIndex = UnityEngine.Random.Range(0, m_LargeItems.Length);
        m_LargeItems[l_RandIndex].m_Asset.Pool(5);

        if (!m_ItemDifficulties.ContainsKey(m_LargeItems[l_RandIndex].m_Difficulty))
            m_ItemDifficulties.Add(m_LargeItems[l_RandIndex].m_Difficulty, new List<string>());

        m_ItemDifficulties[m_LargeItems[l_RandIndex].m_Difficulty].Add(m_LargeItems[l_RandIndex].m_Asset.GetName());


        m_Input.Down_Evt += BeginDrag;
        m_Input.Up_Evt += EndDrag;
        
        m_ItemParent = new GameObject("Item Parent").transform;
        m_ItemParent.position = Vector3.zero;

        int level = DragonManager.Instance.CurrentDragon.CurrentLevel;
        if (level <= 4)
            m_MaxItems = m_1To4MaxItems;
        else if (level <= 7)
            m_MaxItems = m_5To7MaxItems;
        else
            m_MaxItems = m_8To10MaxItems;
        
        // Saved so OnDestroy can restore the scene-wide gravity. Only the y axis is replaced.
        m_PrevGravity = Physics.gravity;
        Vector3 temp = m_PrevGravity;
        temp.y = m_Gravity;
        Physics.gravity = temp;

        m_GameStarted = false;
        WindowManager.Instance.AddWindow(WindowID.ID.BreathHUDWindow);
    }

    protected override IEnumerator StartGameWait()
    {
        yield return new WaitForSeconds(2.4f);

        // The static Equals calls UnityEngine.Object's Equals, which treats a destroyed component
        // as null. So nothing runs if the game was torn down during the wait.
        if (!System.Object.Equals(this, null))
        {
            if (TutorialManager.Instance.InTutorial())
            {
                // While the tutorial holds the start, an item is spawned whenever the scene is
                // empty, after a half-second pause. A balloon step gets an Easy item and a piñata
                // step gets a Medium one.
                while (!TutorialManager.Instance.StartBreath())
                {
                    yield return new WaitForEndOfFrame();
                    if (m_NbItems == 0)
                    {
                        yield return new WaitForSeconds(0.5f);
                        if (TutorialManager.Instance.m_CurrentAction == TutorialAction.TapBalloon || TutorialManager.Instance.m_CurrentAction == TutorialAction.TapPinata)
                        {
                            Difficulty l_Diff = TutorialManager.Instance.m_CurrentAction == TutorialAction.TapBalloon ? Difficulty.Easy : Difficulty.Medium;
                            BreathTutorial.m_GameItem = SpawnItem(l_Diff);
                        }
                    }
                }
            }

            SpawnItem();
            m_GameStarted = true;

            BreathHUDWindow l_Window = (BreathHUDWindow)WindowManager.Instance.GetWindow(WindowID.ID.BreathHUDWindow);
            if (l_Window != null)
                l_Window.PlayIn();
        }
    }

    public void RegisterDragon(BreathDragon i_Dragon)
    {
        m_Dragon = i_Dragon;
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        Physics.gravity = m_PrevGravity;
        m_Input.Down_Evt -= BeginDrag;
        m_Input.Up_Evt -= EndDrag;

        if (WindowManager.Exists() && WindowManager.Instance.GetWindow(WindowID.ID.BreathHUDWindow) != null)
            WindowManager.Instance.RemoveWindow(WindowID.ID.BreathHUDWindow);
    }

    protected override void Update()
    {
        if (m_GameStarted)
        {
            base.Update();

            // Spawning stops once m_StopSpawn seconds or fewer remain.
            if (m_CurrentTime > m_StopSpawn)
            {
                m_Timer -= Time.deltaTime;
                if (m_Timer < 0 && m_NbItems < m_MaxItems)
                {
                    SpawnItem();
                    // Delay bounds shrink with progress. With the defaults at progress 0.5, min is
                    // 0.625 and max is 2 seconds.
                    float min = Mathf.Lerp(m_MinDelayStart, m_MinDelayEnd, GetProgress());
                    float max = Mathf.Lerp(m_MaxDelayStart, m_MaxDelayEnd, GetProgress());
                    m_Timer = UnityEngine.Random.Range(min, max);
                }
            }
        }

        // Runs even before the round starts, so tutorial items can be collected.
        if (m_PointerData != null)
        {
            // Every item on m_ItemLayer within 50 units along the ray is pressed each frame, so
            // holding over a gem drains its touch timer.
            RaycastHit[] l_Hits = Physics.RaycastAll(Camera.main.ScreenPointToRay(m_PointerData.position), 50, m_ItemLayer);
            for (int i = 0; i < l_Hits.Length; i++)
            {
                l_Hits[i].collider.GetComponent<BreathGem>().PointerPress();
            }

            if (m_Dragon != null)
                m_Dragon.Drag(m_PointerData.pointerCurrentRaycast.screenPosition);
        }
    }

    void BeginDrag(PointerEventData i_Data)
    {
        // Outside the tutorial, touches before the round starts are ignored.
        if (!TutorialManager.Instance.InTutorial() && !m_GameStarted)
            return;

        m_CalledEndDrag = false;
        if (!m_CalledBeginDrag)
        {
            m_CalledBeginDrag = true;
            m_PointerData = i_Data;
            if (m_Dragon != null)
                m_Dragon.BeginDrag(i_Data.pointerCurrentRaycast.screenPosition);
        }
    }

    void EndDrag(PointerEventData i_Data)
    {
        if (!TutorialManager.Instance.InTutorial() && !m_GameStarted)
            return;

        m_CalledBeginDrag = false;
        if (!m_CalledEndDrag)
        {
            m_CalledEndDrag = true;
            m_PointerData = null;
            if (m_Dragon != null)
                m_Dragon.EndDrag();
        }
    }

    public override void AddGems(int i_Qty)
    {
        base.AddGems(i_Qty);
        // A collected gem leaves play, so the live count drops.
        m_NbItems--;
    }

    public void RemoveItem()
    {
        m_NbItems--;
    }

    Transform SpawnItem(Difficulty i_Diff = Difficulty.None)
    {
        GameObject go = PoolManager.Instance.GetObjectForType(RandomChunk(i_Diff));
        go.transform.SetParent(m_ItemParent);

        // Integer Range excludes the max, so 0, 1 and 2 are equally likely: bottom, left to right,
        // or right to left.
        int random = UnityEngine.Random.Range(0, 3);
        switch (random)
        {
            case 0:
                SpawnBottom(go.GetComponent<BreathGem>());
                break;
            case 1:
                SpawnSides(go.GetComponent<BreathGem>(), m_LeftArea, m_RightArea);
                break;
            case 2:
                SpawnSides(go.GetComponent<BreathGem>(), m_RightArea, m_LeftArea);
                break;
        }
        m_NbItems++;
        return go.transform;
    }

	void SpawnBottom(BreathGem i_Gem)
    {
        Vector3 l_Pos1 = InsideBounds(m_BottomArea);
        // The target lies within one unit of the start, so bottom launches go mostly straight up.
        Vector3 l_Pos2 = l_Pos1 + UnityEngine.Random.insideUnitSphere;

        // The peak height is drawn within the reception area's vertical span.
        float l_Height = UnityEngine.Random.Range(m_ReceptionArea.min.y, m_ReceptionArea.max.y);

        i_Gem.Init(l_Pos1, ProjectileMath.GetVelocityFromHeight(l_Pos1, l_Pos2, l_Height));
    }

    void SpawnSides(BreathGem i_Gem, Bounds i_Start, Bounds i_End)
    {
        Vector3 l_Pos1 = InsideBounds(i_Start);
        Vector3 l_Pos2 = InsideBounds(i_End);

        float l_Height = UnityEngine.Random.Range(m_ReceptionArea.min.y, m_ReceptionArea.max.y);

        i_Gem.Init(l_Pos1, ProjectileMath.GetVelocityFromHeight(l_Pos1, l_Pos2, l_Height));
    }

    Vector3 InsideBounds(Bounds i_Bnd)
    {
        Vector3 l_Pos = i_Bnd.center;

        // Offsets stay within half the extents, which is the middle half of each axis. For
        // example, a box 4 wide spans ±1 around its center.
        l_Pos.x += UnityEngine.Random.Range(-i_Bnd.extents.x / 2, i_Bnd.extents.x / 2);
        l_Pos.y += UnityEngine.Random.Range(-i_Bnd.extents.y / 2, i_Bnd.extents.y / 2);
        l_Pos.z += UnityEngine.Random.Range(-i_Bnd.extents.z / 2, i_Bnd.extents.z / 2);

        return l_Pos;
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.red;

        Gizmos.DrawWireCube(m_BottomArea.center, m_BottomArea.size);
        Gizmos.DrawWireCube(m_LeftArea.center, m_LeftArea.size);
        Gizmos.DrawWireCube(m_RightArea.center, m_RightArea.size);

        Gizmos.color = Color.blue;
        Gizmos.DrawWireCube(m_ReceptionArea.center, m_ReceptionArea.size);
    }
}
