/*
 * Runs a timed training round shared by the mini-games. Awake pools each item prefab, groups item
 * names by difficulty, sums the level's odds and hooks the game-flow callback that starts the
 * round. Update counts the clock down. At zero it broadcasts "GameEnded", which hands the gem
 * total to the dragon manager, and it opens the result popup. Subclasses override StartGameWait
 * and Update and draw spawn names through RandomChunk's weighted pick.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using DRAVATRO_LayerWindow;
using DRAVATRO_Audio;

[Serializable]
public class DifficultyInfo
{
    public Difficulty m_Difficulty;
    /// <summary>
    /// These are odds per level band. GetOdds picks one by level; for example, level 6 uses
    /// m_5To7Odds.
    /// </summary>
    public float m_1To4Odds = 0.3f, m_5To7Odds = 0.3f, m_8To10Odds = 0.4f;

    public float GetOdds(int i_Level)
    {
        if (i_Level <= 4)
            return m_1To4Odds;
        else if (i_Level <= 7)
            return m_5To7Odds;
        else
            return m_8To10Odds;
    }
}

[Serializable]
public class ItemInfo
{
    public Difficulty m_Difficulty;
    public ResourcesAsset m_Asset = new ResourcesAsset();
}

public class BaseTraining <T>: Singleton <T>
    where T : MonoBehaviour
{
    [Header("Base Training")]
    public DifficultyInfo[] m_Difficulties;
    public ItemInfo[] m_Items;
    public float m_GameTime = 120;
    /// <summary>
    /// Maps each difficulty to pooled prefab names. RandomChunk draws from these lists, and a
    /// subclass may add names after Awake.
    /// </summary>
    protected Dictionary<Difficulty, List<string>> m_ItemDifficulties = new Dictionary<Difficulty, List<string>>();
    private int m_TotalGems;
    protected float m_CurrentTime;
    /// <summary>
    /// Sum of the odds for the level read in Awake. RandomChunk draws in this range, so the odds
    /// need not add up to 1.
    /// </summary>
    private float m_TotalFrequency;
    public override void Awake()
    {
        base.Awake();
        m_TotalGems = 0;
        m_CurrentTime = m_GameTime;
        foreach (ItemInfo item in m_Items)
        {
            item.m_Asset.Pool(5);
            if (!m_ItemDifficulties.ContainsKey(item.m_Difficulty))
                m_ItemDifficulties.Add(item.m_Difficulty, new List<string>());

            m_ItemDifficulties[item.m_Difficulty].Add(item.m_Asset.GetName());
        }

        int level = DragonManager.Instance.CurrentDragon.CurrentLevel;
        foreach (DifficultyInfo item in m_Difficulties)
            m_TotalFrequency += item.GetOdds(level);

        MessageManager.AddListener("GameEnded", GameEnded);
        Gameflow.Instance.RegisterCallbackAnyState(StartGame);
    }

    void StartGame(Gameflow.GameState i_State, Gameflow.CallbackType i_Type)
    {
        // The round starts when a game state reaches its END callback, not at its start.
        if (i_Type == Gameflow.CallbackType.END)
            StartCoroutine(StartGameWait());
    }

    protected virtual IEnumerator StartGameWait()
    {
        yield return new WaitForSeconds(0.1f);
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        MessageManager.RemoveListener("GameEnded", GameEnded);
        if (Gameflow.Exists())
            Gameflow.Instance.UnregisterCallbackAnyState(StartGame);
    }

    protected virtual void Update()
    {
        m_CurrentTime -= Time.deltaTime;
        if (m_CurrentTime <= 0)
        {
            // Disabling stops further Update calls, so the end is broadcast only once.
            enabled = false;
            MessageManager.Broadcast("GameEnded");
            WindowManager.Instance.AddWindow(WindowID.ID.ResultPopup);
        }
    }

    public virtual void AddGems(int i_Qty)
    {
        m_TotalGems += i_Qty;
    }

    public virtual void RemoveGems(int i_Qty)
    {
        // Clamps at zero: 5 gems minus 8 leaves 0, not -3.
        int temp = m_TotalGems - i_Qty;
        if (temp >= 0)
            m_TotalGems = temp;
        else
            m_TotalGems = 0;
    }

    public int GetGems()
    {
        return m_TotalGems;
    }

    public float GetTimeLeft()
    {
        return m_CurrentTime;
    }

    public string GetTimeString()
    {
        if (m_CurrentTime > 0)
        {
            // With 75.3 seconds left this gives 1 minute and 15 seconds, shown as "1:15". With 65
            // seconds it shows "1:05" because of the ":0#" pattern.
            float time = (int)(m_CurrentTime % 60);
            return ((int)(m_CurrentTime / 60)).ToString("0") + time.ToString(":0#");
        }

        return "0:00";
    }

    public float GetProgress()
    {
        // Runs from 0 at the full m_GameTime to 1 at zero. With 120 seconds and 30 left it returns
        // 0.75.
        return 1 - (m_CurrentTime / m_GameTime);
    }

    void GameEnded()
    {
        if (DragonManager.Instance.CurrentDragon.CurrentLevel == 9)
            m_TotalGems *= 2;
        DragonManager.Instance.SpawnGems(m_TotalGems);
    }

    protected float GetOdds(ItemInfo i_Chunk)
    {
        int level = DragonManager.Instance.CurrentDragon.CurrentLevel;
        // Indexes m_Difficulties by the enum's numeric value, so the array order must match the
        // Difficulty values.
        if (level <= 4)
            return m_Difficulties[(int)i_Chunk.m_Difficulty].m_1To4Odds;
        else if (level <= 7)
            return m_Difficulties[(int)i_Chunk.m_Difficulty].m_5To7Odds;
        else
            return m_Difficulties[(int)i_Chunk.m_Difficulty].m_8To10Odds;
    }

    protected string RandomChunk(Difficulty i_Diff = Difficulty.None)
    {
        int level = DragonManager.Instance.CurrentDragon.CurrentLevel;

        float rand = UnityEngine.Random.Range(0, m_TotalFrequency);
        float current = 0;

        // The weighted pick runs only when no difficulty was asked for and nothing is filed under
        // None. Otherwise a uniform pick is made from the requested difficulty's list.
        if (i_Diff == Difficulty.None && !m_ItemDifficulties.ContainsKey(i_Diff))
        {
            foreach (DifficultyInfo item in m_Difficulties)
            {
                // With odds 0.3, 0.3, 0.4 and rand 0.5, the running sum first passes 0.5 at the
                // second entry, so that difficulty's list is used. Difficulties with no items are
                // skipped.
                current += item.GetOdds(level);
                if (rand < current && m_ItemDifficulties.ContainsKey(item.m_Difficulty))
                {
                    int randIndex = UnityEngine.Random.Range(0, m_ItemDifficulties[item.m_Difficulty].Count);
                    return m_ItemDifficulties[item.m_Difficulty][randIndex];
                }
            }
        }
        else
        {
            int randIndex = UnityEngine.Random.Range(0, m_ItemDifficulties[i_Diff].Count);
            return m_ItemDifficulties[i_Diff][randIndex];
        }

        // Reached when the walk never lands on a difficulty that has items.
        return m_Items[0].m_Asset.GetName();
    }
}
