/*
 * Holds the shop catalogue as a ScriptableObject asset with four typed lists of entries: dragons,
 * fashion packs, bundles and gem packs. Each entry reports whether the player already owns it
 * through IsPurchased, which asks DragonManager or, for bundles, checks every contained entry.
 * GetShopData resolves a store ID by searching the lists in the order Dragons, Items,
 * MultipleItems, Gems and returns the first entry whose m_ShopID matches, so an ID repeated across
 * lists resolves to the earlier list.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopDatas : ScriptableObject
{
    public enum Type
    {
        Dragon,
        Pack,
        Multiple,
        Gem
    }
    public class BaseData
    {
        public string m_LocID = null;
        public string m_ShopID = null;
        public string m_ClearerIAP = null;
        public bool m_UseIcon;

        [SerializeField]
        public ResourcesAsset m_Icon = new ResourcesAsset();
        [SerializeField]
        public ResourcesAsset m_Icon3D = new ResourcesAsset();

        public virtual bool IsPurchased() { return false; }
    }

    [System.Serializable]
    public class DragonData : BaseData
    {
        public override bool IsPurchased()
        {
           return DragonManager.Instance.IsDragonUnlocked(m_ID);
        }

        public DragonID m_ID;
        public int m_GemsPrice;
    }

    [System.Serializable]
    public class PackData : BaseData
    {
        public override bool IsPurchased()
        {
            // Packs are keyed in DragonManager by the enum member's name.
            return DragonManager.Instance.PackActive(m_ID.ToString());
        }

        public FashionPack m_ID;
    }

    [System.Serializable]
    public class MultipleItemData : BaseData
    {
        /// <summary>
        /// A bundle counts as owned only when every contained ID is owned. An empty list yields
        /// true, and the result is false whenever the shop window is not present.
        /// </summary>
        public override bool IsPurchased()
        {
            ShopWindow shopWindow = (ShopWindow)DRAVATRO_LayerWindow.WindowManager.Instance.GetWindow(DRAVATRO_LayerWindow.WindowID.ID.ShopWindow);
            if (shopWindow != null)
            {
                bool totalPurchased = true;
                foreach (string shopID in m_UnlockShopIDs)
                {
                    totalPurchased &= shopWindow.m_ShopData.GetShopData(shopID).IsPurchased();
                }
                return totalPurchased;
            }
            return false;
        }

        public List<string> m_UnlockShopIDs = new List<string>();

    }

    [System.Serializable]
    public class GemData : BaseData
    {
        /// <summary>
        /// Gem packs always report purchased.
        /// </summary>
        public override bool IsPurchased() {  return true; }

        public int m_GemCount;
    }

    public List<DragonData> m_Dragons = new List<DragonData>();
    public List<PackData> m_Items = new List<PackData>();
    public List<MultipleItemData> m_MultipleItems = new List<MultipleItemData>();
    public List<GemData> m_Gems = new List<GemData>();

    public List<string> m_DragonsOrder = new List<string>();
    public List<string> m_PacksOrder = new List<string>();
    public List<string> m_GemsOrder = new List<string>();

    /// <summary>
    /// Linear search by dragon enum; returns null when no entry matches.
    /// </summary>
    public DragonData GetDragonData(DragonID i_ID)
    {
        foreach (DragonData dragonData in m_Dragons)
        {
            if (dragonData.m_ID == i_ID)
            {
                return dragonData;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns null when no list holds the ID.
    /// </summary>
    public BaseData GetShopData(string i_ID)
    {
        foreach (DragonData dragonData in m_Dragons)
        {
            if (dragonData.m_ShopID == i_ID)
            {
                return dragonData;
            }
        }
        foreach (PackData packData in m_Items)
        {
            if (packData.m_ShopID == i_ID)
            {
                return packData;
            }
        }
        foreach (MultipleItemData multipleItemData in m_MultipleItems)
        {
            if (multipleItemData.m_ShopID == i_ID)
            {
                return multipleItemData;
            }
        }
        foreach (GemData gemData in m_Gems)
        {
            if (gemData.m_ShopID == i_ID)
            {
                return gemData;
            }
        }
        return null;
    }
}
