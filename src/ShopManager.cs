/*
 * Connects the shop UI to PurchaseManager for store purchases and restores, and hands bought items
 * to DragonManager. BuyItem starts a purchase and opens a wait popup; PurchaseCallback closes it,
 * grants the item on success through PurchaseItem, shows a failure or cancel popup otherwise, and
 * then reports the transaction to analytics. RestoreTranstactions leads to CallbackRestore, which
 * grants each restored ID with the restore flag and picks a summary message. m_LatestItem holds
 * the requested product name so that product details can still be found when no transaction comes
 * back.
 */
using System.Collections.Generic;
using UnityEngine;
using DRAVATRO_LayerWindow;

public class ShopManager : Singleton<ShopManager>
{
    public delegate void Callback();
    /// <summary>
    /// Static, so subscribers hear of any successful purchase; it fires even when the bought ID is
    /// not in the shop data.
    /// </summary>
    public static event Callback OnPurchaseSuccess;

    private string m_LatestItem;
    /// <summary>
    /// Set on every BuyItem call and cleared only at the end of PurchaseCallback.
    /// </summary>
    public static bool m_ShopBusy = false;

    public override void Awake()
    {
        m_DontDestroyOnLoad = true;
        base.Awake();
    }

    public void Start()
    {
        // Completes purchases left unfinished from an earlier session before any new one can
        // start.
        if (PurchaseManager.Instance.HasPendingTransactions())
        {
            PurchaseManager.Instance.ProcessPendingTransactions(PurchaseCallback);
        }
    }

    public enum ItemID
    {
        None,

        nevermore,
        crumpets,
        herowing,
        princeofscales,

        buyalldragons,

        kittenpack,
        unicornpack,
        maskedballpack,
        dormroompack,
        gembundle01,
        gembundle02,
        gembundle03,
        deejay,
        brushfire,
        buyalldragons2,
        halloweenpack,
        valuefunpack,
        jumbopack,
    }

    public bool BuyItem(string i_Item)
    {
        m_ShopBusy = true;
        if (!PurchaseManager.Instance.IsBusy())
        {
            // Pending transactions are processed instead of the new purchase and false is
            // returned, so the caller has to request the item again.
            if (PurchaseManager.Instance.HasPendingTransactions())
            {
                PurchaseManager.Instance.ProcessPendingTransactions(PurchaseCallback);
            }
            else
            {
                m_LatestItem = i_Item;
                // The wait popup is opened only when the store accepted the request; on refusal
                // the remembered name is cleared.
                if (PurchaseManager.Instance.Purchase(i_Item, 1, PurchaseCallback))
                {
                    WindowManager.Instance.AddWindow(WindowID.ID.WaitPopup);
                    return true;
                }
                else
                {
                    m_LatestItem = string.Empty;
                }
            }
        }
        else
        {
            Debuger.Warning("Purchase is busy!");
        }
        return false;
    }

    public bool RestoreTranstactions()
    {
        if (PurchaseManager.Instance.RestoreTransactions(CallbackRestore))
        {
            WindowManager.Instance.AddWindow(WindowID.ID.WaitPopup);
            return true;
        }
        return false;
    }

    private void PurchaseCallback(PurchaseManager.OPERATION_STATE ao_State, string ao_Information, string ao_SndMsg)
    {
        WindowManager.Instance.RemoveWindow(WindowID.ID.WaitPopup);
        PurchaseManager.PurchaseInformation transaction = PurchaseManager.Instance.GetPurchaseInformation(ao_Information);
        PurchaseManager.ProductInformation product = null;
        // Prefers the product tied to the completed transaction and otherwise falls back to the
        // name saved by BuyItem.
        if (ao_State == PurchaseManager.OPERATION_STATE.DONE && transaction != null)
        {
            product = transaction.GetAssociatedProduct();
        }
        else if (!string.IsNullOrEmpty(m_LatestItem))
        {
            product = PurchaseManager.Instance.GetProductInformationByName(m_LatestItem, false);
        }

        if (ao_State == PurchaseManager.OPERATION_STATE.DONE)
        {
            if ( product != null)
            {
                PurchaseItem(product.GetName());
            }
        }
        else if (ao_State == PurchaseManager.OPERATION_STATE.FAILED)
        {
            // When the failure text contains this response marker, a restore is scheduled 0.5 s
            // later instead of the failure popup.
            if (ao_Information.IndexOf("response: 7") != -1)
            {
                // Invoked by method name, so the misspelled RestoreTranstactions must keep that
                // exact name.
                Invoke("RestoreTranstactions", 0.5f);
            }
            else
            {
                string title = Singleton<LocalizationManager>.Instance.GetString(LocID.id_Shop_PurchaseFailed_Title);
                string message = Singleton<LocalizationManager>.Instance.GetString(LocID.id_Shop_PurchaseFailed_Message);
                MessagePopup.Show(title, message);
            }
        }
        else
        {
            string title = Singleton<LocalizationManager>.Instance.GetString(LocID.id_Shop_PurchaseCancelled_Title);
            string message = Singleton<LocalizationManager>.Instance.GetString(LocID.id_Shop_PurchaseCancelled_Message);
            MessagePopup.Show(title, message);
        }
        m_ShopBusy = false;
        m_LatestItem = string.Empty;
        if (product != null)
        {
            if (ApplicationSettings.GetPlatformType() == ApplicationSettings.PlatformType.Type_Android_Amazon)
            {
                string amazonCode = string.Empty;

                // TryGetValue leaves amazonCode null when the product's currency is missing from
                // the table.
                AmazonCurrencyCode.Instance.CodePairs.TryGetValue(product.GetCurrencyCode(), out amazonCode);

                // Any state other than DONE is reported as a cancel.
                UpsightPurchaseResolution upsightState = (ao_State == PurchaseManager.OPERATION_STATE.DONE) ? UpsightPurchaseResolution.kUpsightPurchaseResolutionPurchase :
                                                                                                            UpsightPurchaseResolution.kUpsightPurchaseResolutionCancel;
                Upsight.recordMonetizationEvent(product.GetPrice(), amazonCode, upsightState, product.GetName(), product.GetPrice(), 1, null);
            }
            else
            {
                int responseCode = 0;
                string jsonStr = string.Empty;
                string sigStr = string.Empty;
                // Successful and cancelled results read the code, JSON and signature from the
                // transaction; failures read them from the last failed transaction's dictionary,
                // and absent keys keep 0 or empty.
                if (ao_State == PurchaseManager.OPERATION_STATE.DONE || ao_State == PurchaseManager.OPERATION_STATE.CANCELLED)
                {
                    responseCode = transaction.GetResponseCode();
                    jsonStr = transaction.GetJSON();
                    sigStr = transaction.GetSignature();
                }
                else
                {
                    Dictionary<string, object> failedTransaction = PurchaseManager.Instance.GetLastFailedTransactionInfo();
                    if (failedTransaction.ContainsKey("Response"))
                    {
                        responseCode = failedTransaction["Response"].ResultToInt();
                    }
                    if (failedTransaction.ContainsKey("JSON"))
                    {
                        jsonStr = failedTransaction["JSON"].ResultToString();
                    }
                    if (failedTransaction.ContainsKey("Signature"))
                    {
                        sigStr = failedTransaction["Signature"].ToString();
                    }
                }
                Upsight.recordGooglePlayPurchase(1, product.GetCurrencyCode(), product.GetPrice(), product.GetPrice(), product.GetName(), responseCode, jsonStr, sigStr, null);
            }
        }
        else
        {
            Debuger.Warning("Could not find the API information on the upsight event");
        }

    }

    private void PurchaseItem(string i_ID)
    {
        Debuger.Log("Purchase Success: " + i_ID);

        // The catalogue is loaded from Resources on each call.
        ShopDatas data = Resources.Load<ShopDatas>("Data/ShopData");
        ShopDatas.BaseData itemData = data.GetShopData(i_ID);
        if (itemData != null)
        {
            PurchaseItem(itemData, false);
        }
        else
        {
            Debuger.Warning("ItemID NOT FOUND");
        }

        if (OnPurchaseSuccess != null)
        {
            OnPurchaseSuccess();
        }
    }

    /// <summary>
    /// Returns whether something was newly granted. Bundles recurse into their IDs and return true
    /// if any part was granted, and gems are added only outside a restore and return false even
    /// when added.
    /// </summary>
    public bool PurchaseItem(ShopDatas.BaseData i_Data, bool i_Restore)
    {
        if (i_Data is ShopDatas.DragonData)
        {
            return DragonManager.Instance.UnlockDragon((i_Data as ShopDatas.DragonData).m_ID);
        }
        else if (i_Data is ShopDatas.PackData)
        {
            return DragonManager.Instance.BuyPack((i_Data as ShopDatas.PackData).m_ID.ToString());
        }
        else if (i_Data is ShopDatas.MultipleItemData)
        {
            bool success = false;
            ShopDatas.MultipleItemData itemsData = (ShopDatas.MultipleItemData) i_Data;
            ShopDatas data = Resources.Load<ShopDatas>("Data/ShopData");
            foreach (string itemID in itemsData.m_UnlockShopIDs)
            {
                ShopDatas.BaseData itemData = data.GetShopData(itemID);
                if (itemData != null)
                {
                    success |= PurchaseItem(itemData, i_Restore);
                }
            }
            return success;
        }
        else if (!i_Restore && i_Data is ShopDatas.GemData)
        {
            DragonManager.Instance.AddGems((i_Data as ShopDatas.GemData).m_GemCount);
        }
        return false;
    }

    private void CallbackRestore(PurchaseManager.OPERATION_STATE _state, string _infos, string i_SndInfo)
    {
        WindowManager.Instance.RemoveWindow(WindowID.ID.WaitPopup);
        string title = Singleton<LocalizationManager>.Instance.GetString(LocID.id_Shop_Restore_Title);
        string message = string.Empty;
        if (_state == PurchaseManager.OPERATION_STATE.DONE)
        {
            // The restored IDs arrive as one semicolon-separated string, and a single empty piece
            // means nothing was restored.
            string[] itemsIDs = _infos.Split(';');
            int iOutput = itemsIDs.Length;
            if (iOutput == 1 && string.IsNullOrEmpty(itemsIDs[0]))
            {
                iOutput = 0;
            }
            // Counts known IDs that granted nothing new; unknown IDs are not counted. For example,
            // "a;b" where both are already owned gives 2 and 2, which selects the nothing-restored
            // message.
            int iCheckInOut = 0;
            ShopDatas data = Resources.Load<ShopDatas>("Data/ShopData");

            foreach (string info in itemsIDs)
            {
                ShopDatas.BaseData shopData = data.GetShopData(info);
                if (shopData != null)
                {
                    if (!PurchaseItem(shopData, true))
                    {
                        ++iCheckInOut;
                    }
                }
            }

            if (iOutput == iCheckInOut)
            {
                message = Singleton<LocalizationManager>.Instance.GetString(LocID.id_Shop_Restore_SuccessNone);
            }
            else
            {
                message = Singleton<LocalizationManager>.Instance.GetString(LocID.id_Shop_Restore_Success);
            }

            // Refreshes the shop panels, when that window exists, so that they show the restored
            // ownership.
            if (WindowManager.Instance.GetWindow(WindowID.ID.ShopWindow) != null)
            {
                ((ShopWindow)WindowManager.Instance.GetWindow(WindowID.ID.ShopWindow)).UpdateAllPanels();
            }
        }
        else if (_state == PurchaseManager.OPERATION_STATE.CANCELLED)
        {
            message = Singleton<LocalizationManager>.Instance.GetString(LocID.id_Shop_Restore_Cancel);
        }
        else
        {
            message = Singleton<LocalizationManager>.Instance.GetString(LocID.id_Shop_Restore_Failed);
        }

        MessagePopup.Show(title, message);
    }
}
