/*
 * Runs a daily stamp board. Each collection stamps the current dragon and the server date into the
 * next empty cell of m_DailyInfos, which is laid out as boards of 15 cells. A check runs only in
 * Nurture, after leaving the main menu or resuming the app, and first asks ServerManager for the
 * date. The reply in OnServerDateUpdated compares the dragon's last stamped day with today; if
 * they are at least a day apart, it shows the board popup and saves. The popup is preloaded
 * inactive on entering the main menu or Nurture, then reused. Save data is the last collected day,
 * the board iteration and the cell list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DRAVATRO_LayerWindow;
using DravatroSerialization;

public class DailyRewardManager : Singleton<DailyRewardManager>
{
    [HideInInspector]
    public bool m_EnableCheck = false; // THIS IS ONLY SO WE CAN KNOW WHEN TO CHECK IT ( WHEN ENTERING NURTURE )
    /// <summary>
    /// Stops the reward being shown twice; ShowReward sets it, and collecting or declining the
    /// reward clears it.
    /// </summary>
    private bool m_RewardShown = false;
    /// <summary>
    /// Despite the name, any of these windows being open blocks the daily check (see
    /// ValidWindowsShow).
    /// </summary>
    public WindowID.ID[] m_ValidWindows = null;

    /// <summary>
    /// Stays false until LoadGame or ResetData runs, so no check fires on unloaded data.
    /// </summary>
    private bool m_HasLoaded = false;

    /// <summary>
    /// Set on leaving the main menu or resuming the app; the next OnEnterNurture consumes it to
    /// enable and run the check.
    /// </summary>
    private bool m_ExitedMainMenu = false;

    private DateTime m_LastDayCollected;

    /// <summary>
    /// Ends up as 1 after Awake, ResetData and LoadGame.
    /// </summary>
    private int m_DailyBoardIteration = 0;
    /// <summary>
    /// The first cell whose dragon is DragonID.None is the next one to stamp.
    /// </summary>
    private List<DailyInfo> m_DailyInfos;

    private DailyBoardPopup m_CurrentPopup;

    public override void Awake()
    {
        base.Awake();

        m_HasLoaded = false;
        m_RewardShown = false;
        m_DailyInfos = new List<DailyInfo>();
        AddBoardToInfos();
        AddBoardToInfos(); // TWICE SO WE HAVE ALWAYS SOME MORE FREE SPACE
        m_DailyBoardIteration =1;
    }

    private void Start()
    {
        Singleton<Gameflow>.Instance.RegisterCallback(Gameflow.GameState.MainMenu, Gameflow.CallbackType.Enter, OnEnterMainMenu);
        Singleton<Gameflow>.Instance.RegisterCallback(Gameflow.GameState.MainMenu, Gameflow.CallbackType.Exit, OnExitMainMenu);
        Singleton<Gameflow>.Instance.RegisterCallback(Gameflow.GameState.Nurture, Gameflow.CallbackType.Enter, OnEnterNurture);
        Singleton<Gameflow>.Instance.RegisterCallback(Gameflow.GameState.Nurture, Gameflow.CallbackType.Exit, OnExitNurture);

        Singleton<SaveGameManager>.Instance.Register(GetType().ToString(), LoadGame, SaveGame, ResetData);
    }

    void OnApplicationFocus(bool i_Focus)
    {
        if(i_Focus)
        {
            if(CanShowDailyReward())
            {
                m_ExitedMainMenu = true;
                // The check runs half a second later. Setting m_ExitedMainMenu also lets the next
                // Nurture entry check again.
                Invoke("CheckDailyReward",0.5f);
            }
        }
    }

    void OnApplicationPause(bool i_Pause)
    {
        // Resuming from pause follows the same path as regaining focus. If both fire,
        // m_RewardShown keeps the second server reply from showing another popup.
        if(!i_Pause)
        {
            if(CanShowDailyReward())
            {
                m_ExitedMainMenu = true;
                Invoke("CheckDailyReward",0.5f);
            }
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();

        if(Singleton<Gameflow>.Exists())
        {
            Singleton<Gameflow>.Instance.UnregisterCallback(Gameflow.GameState.MainMenu, Gameflow.CallbackType.Enter, OnEnterMainMenu);
            Singleton<Gameflow>.Instance.UnregisterCallback(Gameflow.GameState.MainMenu, Gameflow.CallbackType.Exit, OnExitMainMenu);
            Singleton<Gameflow>.Instance.UnregisterCallback(Gameflow.GameState.Nurture, Gameflow.CallbackType.Enter, OnEnterNurture);
            Singleton<Gameflow>.Instance.UnregisterCallback(Gameflow.GameState.Nurture, Gameflow.CallbackType.Exit, OnExitNurture);
        }
    }

    private void ResetData()
    {
        // Midnight yesterday, so a fresh game is already a full day past its last collection.
        m_LastDayCollected = System.DateTime.Today.Subtract(new TimeSpan(1, 0, 0, 0));

        m_DailyInfos = new List<DailyInfo>();

        AddBoardToInfos();
        AddBoardToInfos();
        m_DailyBoardIteration = 1;
        m_HasLoaded = true;
    }

    private void SaveGame(System.IO.BinaryWriter ao_OutputStream)
    {
        // LoadGame reads these three items in this order.
        DravatroSerializer<long>.Write(ao_OutputStream, m_LastDayCollected.Ticks);
        DravatroSerializer<int>.Write(ao_OutputStream, m_DailyBoardIteration);
        DravatroSerializerClass<List<DailyInfo>, DailyInfo>.Write(ao_OutputStream, m_DailyInfos);
    }

    private void LoadGame(System.IO.BinaryReader ao_InputStream)
    {
        long ticks = 0;

        DravatroSerializer<long>.Read(ao_InputStream, ref ticks);
        m_LastDayCollected = new DateTime(ticks);
        // Saves older than file version 2 hold only the date, so the cell list built in Awake is
        // kept.
        if (Singleton<SaveGameManager>.Instance.m_FileVersion >= 2)
        {
            try
            {
                DravatroSerializer<int>.Read(ao_InputStream, ref m_DailyBoardIteration);
                // A zero iteration appends a board to the current list, which the read below then
                // replaces.
                if (m_DailyBoardIteration == 0)
                {
                    AddBoardToInfos();
                }
                // The stored iteration is discarded; from here it is always 1.
                m_DailyBoardIteration = 1;
                DravatroSerializerClass<List<DailyInfo>, DailyInfo>.Read(ao_InputStream, out m_DailyInfos);
            }
            catch (Exception)
            {
                // A failed read falls back to two empty boards, as a reset does, while
                // m_LastDayCollected keeps the value already read.
                m_DailyInfos = new List<DailyInfo>();
                AddBoardToInfos();
                AddBoardToInfos();
                m_DailyBoardIteration = 1;
            }
        }
        m_HasLoaded = true;
    }
    
    
    ///////////
    // DATOS //
    ///////////
    
    private void AddBoardToInfos()
    {
        // A board is 15 cells, matching the index % 15 and board * 15 arithmetic elsewhere.
        for (int i = 0; i < 15; ++i)
        {
            m_DailyInfos.Add(new DailyInfo());
        }
    }
    
    public int GetCurrentCellIndex()
    {
        for (int j = 0; j < m_DailyInfos.Count; ++j)
        {
            if (m_DailyInfos[j].m_DragonID == DragonID.None)
            {
                return j;
            }
        }

        // Every cell has been stamped.
        return (-1);
    }

    public System.DateTime GetLastDayCollectedForDragon(DragonID i_ID)
    {
        // Scans only the cells before the next empty one, newest first, so the dragon's latest
        // stamp wins. With no stamp, it returns server today minus one day, which counts as one
        // day apart and makes the dragon eligible.
        for (int j = GetCurrentCellIndex() - 1; j >= 0; --j)
        {
            if (m_DailyInfos[j].m_DragonID == i_ID)
            {
                return m_DailyInfos[j].m_LastDayChecked;
            }
        }

        // ERROR, no day for that dragon has been checked
        return Singleton<ServerManager>.Instance.Today.AddDays(-1);
    }

    private int GetDaysBetweenDates(DateTime date1, DateTime date2)
    {
        // Dropping the time of day counts calendar days only: 23:59 one day and 00:01 the next are
        // 1 apart, two times on the same day are 0, and argument order does not matter.
        DateTime d1 = new System.DateTime(date1.Year, date1.Month, date1.Day);
        DateTime d2 = new System.DateTime(date2.Year, date2.Month, date2.Day);

        return Mathf.Abs(d2.Subtract(d1).Days);
    }
   

    ////////////////
    // VALIDACION //
    ////////////////
    public void CheckDailyReward()
    {
        // The server reply arrives in OnServerDateUpdated. The conditions are tested here because
        // this can run half a second after it was scheduled.
        if(CanShowDailyReward())
        {
            // SERVER //
            Singleton<ServerManager>.Instance.UpdateDateTimeFromServer(OnServerDateUpdated);
        }
    }
    
    public void ShowNoInternetPopup()
    {
        // The HUD is deactivated while the message is up; CloseInternetPopup reactivates it
        // through callbackEnd.
        if(Singleton<WindowManager>.Instance.GetWindow(WindowID.ID.HUDWindow) != null)
        {
            (Singleton<WindowManager>.Instance.GetWindow(WindowID.ID.HUDWindow) as HUDWindow).Activate(false);
        }
        Singleton<WindowManager>.Instance.AddWindow(WindowID.ID.MessagePopup);
        MessagePopup aPopup = (MessagePopup)Singleton<WindowManager>.Instance.GetWindow(WindowID.ID.MessagePopup);
        aPopup.m_TitleLabel.text = Singleton<LocalizationManager>.Instance.GetString(LocID.id_NewDaily_Connection_Title);
        aPopup.m_MessageLabel.text = Singleton<LocalizationManager>.Instance.GetString(LocID.id_NewDaily_Connection_Text);
        aPopup.callbackEnd = CloseInternetPopup;
    }
    
    public void CloseInternetPopup()
    {
        if (Singleton<WindowManager>.Instance.GetWindow(WindowID.ID.HUDWindow) != null)
        {
            (Singleton<WindowManager>.Instance.GetWindow(WindowID.ID.HUDWindow) as HUDWindow).Activate(true);
        }
    }

    public bool CanShowDailyReward()
    {
        // Every condition must hold, including a hatched current dragon and the game being in the
        // Nurture state.
        return (  ValidWindowsShow() &&
                  m_EnableCheck &&
                  m_HasLoaded &&
                  Singleton<TutorialManager>.Instance.CanShowDailyReward() && 
                  Singleton<DragonManager>.Instance.CurrentDragon.m_Hatched && 
                  Singleton<Gameflow>.Instance.CurrentState == Gameflow.GameState.Nurture);
    }

    private bool ValidWindowsShow()
    {
        // True only when none of m_ValidWindows is open.
        bool ok = true;

        foreach(WindowID.ID id in m_ValidWindows)
        {
            if(Singleton<WindowManager>.Instance.GetWindow(id) != null)
            {
                ok = false;
                break;
            }
        }

        return (ok);
    }

    // LOS EVENTOS ( SE LLAMAN DESDE EL INSPECTOR )
    public void StampDragon()
    {
        // Writes into the first empty cell.
        int index = GetCurrentCellIndex();
        m_DailyInfos[index].m_DragonID = Singleton<DragonManager>.Instance.CurrentDragon.m_DragonID;
        m_DailyInfos[index].m_LastDayChecked = Singleton<ServerManager>.Instance.Today;

        // Stamping the last cell of a board (index 14, 29, ...) appends another empty board, so a
        // free board always follows the current one.
        if (index % 15 == 14)
        {
            AddBoardToInfos();
        }
    }
    
    public void ShowReward()
    {
        // The flag is set before the delayed popup, so a second server reply in between does not
        // show it again; the save runs at once, not after the popup.
        m_RewardShown = true;
        Invoke("ShowPopup",0.5f);
        Singleton<SaveGameManager>.Instance.SaveAllData();
    }

    private void ShowPopup()
    {
        // Reuses the cached popup, creating it only if the window manager has none.
        if(m_CurrentPopup == null)
        {
            m_CurrentPopup = (DailyBoardPopup)Singleton<WindowManager>.Instance.GetWindow(WindowID.ID.DailyBoardPopup);
            if(m_CurrentPopup == null)
            {
                Singleton<WindowManager>.Instance.AddWindow(WindowID.ID.DailyBoardPopup);
                m_CurrentPopup = (DailyBoardPopup)Singleton<WindowManager>.Instance.GetWindow(WindowID.ID.DailyBoardPopup);
            }      
        }
        
        
        m_CurrentPopup.gameObject.SetActive(true);
    }
    
    private void PreloadPopup()
    {
        if(m_CurrentPopup == null)
        {
            m_CurrentPopup = (DailyBoardPopup)Singleton<WindowManager>.Instance.GetWindow(WindowID.ID.DailyBoardPopup);
            if(m_CurrentPopup == null)
            {
                Singleton<WindowManager>.Instance.AddWindow(WindowID.ID.DailyBoardPopup);
                m_CurrentPopup = (DailyBoardPopup)Singleton<WindowManager>.Instance.GetWindow(WindowID.ID.DailyBoardPopup);
            }      
        }

        // Found or created here and left inactive, so ShowPopup only has to activate it.
        m_CurrentPopup.gameObject.SetActive(false);
    }

    public void CollectReward()
    {
        // The global date and the dragon's cell both get the server date, since StampDragon reads
        // the same Today.
        m_LastDayCollected = Singleton<ServerManager>.Instance.Today;
        StampDragon();
        m_RewardShown = false;
    }

    public void RewardNotCollected()
    {
        m_RewardShown = false;
    }



    ///////////////
    // OBTENCION //
    ///////////////

    public bool IsRewardShown()
    {
        return m_RewardShown;
    }
    
    public void SetRewardShown(bool i_Value)
    {
        m_RewardShown = i_Value;
    }

    public int GetLastBoardIndex()
    {
        return m_DailyBoardIteration;
    }

    public DragonID GetDragonInCell(int i_Board, int i_Index)
    {
        if (m_DailyInfos == null)
        {
            m_DailyInfos = new List<DailyInfo>();
        }
        // Pads the list to at least 30 cells (two boards) before indexing; board 1, index 3 reads
        // cell 18.
        if (m_DailyInfos.Count < 15)
        {
            AddBoardToInfos();
        }
        if (m_DailyInfos.Count < 30)
        {
            AddBoardToInfos();
        }

        return m_DailyInfos[i_Board*15 + i_Index].m_DragonID;
    }

    public void OpenDailyBoardOnly()
    {
        if (Singleton<WindowManager>.Instance.GetWindow(WindowID.ID.DailyBoardPopup) == null)
        {
            Singleton<WindowManager>.Instance.AddWindow(WindowID.ID.DailyBoardPopup);
        }
        DailyBoardPopup db = (DailyBoardPopup)Singleton<WindowManager>.Instance.GetWindow(WindowID.ID.DailyBoardPopup);
        db.gameObject.SetActive(true);
        db.ShowOnly();
    }

    //////////////
    // CALLBACK //
    //////////////

    // LAS LLAMADAS TIENEN QUE SER CON INVOKE PARA PROVOCAR LA LLAMADA A TRAVES DEL
    // CAMBIO DE ESTADO DE UNA VENTANA. SI LO HACES SIN INVOKE, NO FUNCIONARA
    // PORQUE ESTARÁ EMPEZANDO UNA TRANSICION DENTRO DE OTRA, Y DARÁ ERROR

    public void OnDailySpin()
    {       
        Invoke("DelayDailySpin", 0.5f);
    }

    public void DelayDailySpin()
    {
        Singleton<WindowManager>.Instance.AddWindow(WindowID.ID.DailyRewardPopup);
    }

    public void OnSuperDailySpin()
    {
        Invoke("DelaySuperDailySpin", 0.5f);
    }

    public void DelaySuperDailySpin()
    {
        Singleton<WindowManager>.Instance.AddWindow(WindowID.ID.SuperDailyRewardPopup);
    }

    public void OnFashionCollect()
    {
        // Both collect events open the same item-unlocked popup; the two egg events below likewise
        // share the egg popup.
        Singleton<WindowManager>.Instance.AddWindow(WindowID.ID.ItemUnlockedPopup);
    }

    public void OnLandscapingCollect()
    {
        Singleton<WindowManager>.Instance.AddWindow(WindowID.ID.ItemUnlockedPopup);
    }


    public void OnHalfEgg()
    {
        Singleton<WindowManager>.Instance.AddWindow(WindowID.ID.EggPopup);
    }

    public void OnFullEgg()
    {
        Singleton<WindowManager>.Instance.AddWindow(WindowID.ID.EggPopup);
    }

    public void UnlockMagicEgg()
    {
        Singleton<DragonManager>.Instance.UnlockDragon(DragonID.Brushfire); // MAGIC EGG
        // Whole days from the first cell's stamp to now, reported as the total days collected.
        int days = (System.DateTime.Now - m_DailyInfos[0].m_LastDayChecked).Days;

        string channel = "economy.DailyReward.ObtainedDragon";
        System.Collections.Generic.Dictionary<string, object> eventData = new System.Collections.Generic.Dictionary<string, object>();

        eventData.Add("TotalDaysCollected", days);                

        Upsight.recordCustomEvent(channel, eventData);
    }



    //////////////////////
    // EVENTOS EXTERNOS //
    //////////////////////

    private void OnEnterMainMenu()
    {
        // Preloading means the popup already exists before any check runs.
        PreloadPopup();
    }

    private void OnExitMainMenu()
    {
        m_ExitedMainMenu = true;
        // Dropping the cached popup on leaving a state makes the next ShowPopup or PreloadPopup
        // look it up again.
        m_CurrentPopup = null;
    }

    private void OnEnterNurture()
    {
        PreloadPopup();

        // Only the first Nurture entry after leaving the main menu or resuming enables and runs
        // the check; other entries only preload.
        if(m_ExitedMainMenu)
        {
            m_ExitedMainMenu = false;
            m_EnableCheck = true;
            if (CanShowDailyReward())
            {
                CheckDailyReward();
            }

        }

    }

    private void OnExitNurture()
    {
        m_CurrentPopup = null;
        // Disabling the check here stops delayed checks that fire after Nurture has been left.
        m_EnableCheck = false;
    }

    ////////////
    // SERVER //
    ////////////

    private void OnServerDateUpdated(bool i_Valid)
    {
        // Without a valid server date, the message popup is shown instead and nothing is recorded.
        if(!i_Valid)
        {
            ShowNoInternetPopup();
            return;
        }

        // Eligibility is per dragon: the current dragon's last stamp is compared with the server's
        // today.
        DateTime checkedDateTime = GetLastDayCollectedForDragon(Singleton<DragonManager>.Instance.CurrentDragon.m_DragonID);

        int days = GetDaysBetweenDates(checkedDateTime, Singleton<ServerManager>.Instance.Today);

        // A stamp from yesterday at 23:00 against today's date gives 1, which shows the reward.
        if (days >= 1)
        {
            if(!m_RewardShown)
            {
                ShowReward();
            }
        }
        
    }
}
