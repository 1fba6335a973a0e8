/*
 * Singleton tables that map a count to an orb or gem tier. Each lookup picks the entry with the
 * highest threshold that does not exceed the count. It then returns that entry's spawn count or
 * loads its regular or daily icon sprite.
 */
using System;
using UnityEngine;

public class AssetRefs : Singleton<AssetRefs>
{
    [Serializable]
	public class OrbAsset
    {
        public ResourcesAsset m_Icon;
        public ResourcesAsset m_IconDaily;
        public int m_MinObrCount;
        public int m_CountSpawn;
    }

    [Serializable]
	public class GemAsset
    {
        public int m_MinGemCount;
        public int m_CountSpawn;
    }

    public OrbAsset[] m_OrbAssets;
    public GemAsset[] m_GemAssets;

    public Sprite GetOrbIcon(int i_Count, bool i_Daily)
    {
        OrbAsset l_Asset = null;
        int l_MinCount = -1;
        foreach (OrbAsset l_CurrentAsset in m_OrbAssets)
        {
            // The result keeps the largest m_MinObrCount that is at most i_Count, whatever the
            // array order. For example, thresholds 0, 5 and 10 with a count of 7 select the 5
            // entry. Among equal thresholds the first one wins. A count below every threshold
            // leaves l_Asset null.
            if (i_Count >= l_CurrentAsset.m_MinObrCount && l_CurrentAsset.m_MinObrCount > l_MinCount)
            {
                l_MinCount = l_CurrentAsset.m_MinObrCount;
                l_Asset = l_CurrentAsset;
            }
        }

        if (i_Daily)
            return l_Asset.m_IconDaily.Load<Sprite>();

		return l_Asset.m_Icon.Load<Sprite>();
    }

    public int GetOrbCount(int i_Count)
    {
        OrbAsset l_Asset = null;
        int l_MinCount = -1;
        foreach (OrbAsset l_CurrentAsset in m_OrbAssets)
        {
            // This is the same threshold selection as in GetOrbIcon.
            if (i_Count >= l_CurrentAsset.m_MinObrCount && l_CurrentAsset.m_MinObrCount > l_MinCount)
            {
                l_MinCount = l_CurrentAsset.m_MinObrCount;
                l_Asset = l_CurrentAsset;
            }
        }

        return l_Asset.m_CountSpawn;
    }

    public int GetGemCount(int i_Count)
    {
        GemAsset l_Asset = null;
        int l_MinCount = -1;
        foreach (GemAsset l_CurrentAsset in m_GemAssets)
        {
            // The gem table uses the same rule, with m_MinGemCount as the threshold.
            if (i_Count >= l_CurrentAsset.m_MinGemCount && l_CurrentAsset.m_MinGemCount > l_MinCount)
            {
                l_MinCount = l_CurrentAsset.m_MinGemCount;
                l_Asset = l_CurrentAsset;
            }
        }

        return l_Asset.m_CountSpawn;
    }
}
