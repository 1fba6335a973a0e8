/*
 * Owns the list of offered and running adventures, which Adventure edits through RemoveAdventure.
 * Awake loads the AdventureDatas asset and copies its duration entries; every generator draws from
 * that copy, so generation must follow Awake. GenerateAdventures refreshes the Available offers
 * once m_GenerationTime has passed, GenerateAdventure adds one offer at a free location, and
 * GenerateAdventureTuto adds a fixed tutorial offer. Update promotes ongoing adventures whose time
 * is up to Completed. Tutorial adventures are never saved and are dropped when the Adventure state
 * exits.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using DRAVATRO_LayerWindow;
using DravatroSerialization;

public class AdventureManager : Singleton<AdventureManager>
{
    
    // ATTRIBUTES //
    
    [TimeSpan(TimeSpanAttribute.Value.Hours | TimeSpanAttribute.Value.Minutes)]
    public long    m_GenerationTime; //Time for generating adventures
    /// <summary>
    /// ResetData sets this one day back, so a reset generates a batch whenever m_GenerationTime is
    /// under a day.
    /// </summary>
    private DateTime  m_LastAdventureGeneration = new DateTime();
    
    /// <summary>
    /// Gems charged per remaining second by Adventure.SkipGems.
    /// </summary>
    public float   m_SkipCostPerSecond = 1.0f;

    public List<Adventure> m_CurrentAdventures = new List<Adventure>();
    
    /// <summary>
    /// Generators pick entries from this at random; GenerateAdventureTuto needs at least two
    /// entries.
    /// </summary>
    private List<AdventureDatas.DurationData> m_DurationDatas = null;
    private AdventureDatas  m_Data = null;

    public AdventureDatas Data
    {
        get
        {
            return m_Data;
        }
    }

    // METHODS //
    public override void Awake(){
        base.Awake();
        m_Data = Resources.Load<AdventureDatas>("Data/AdventureData");

        m_DurationDatas = new List<AdventureDatas.DurationData>(m_Data.m_DurationDatas);
        
    }
    
	// Use this for initialization
    void Start () {
        // When the Adventure game state exits, EnterMainMenu strips out tutorial adventures.
        Singleton<Gameflow>.Instance.RegisterCallback(Gameflow.GameState.Adventure, Gameflow.CallbackType.Exit, EnterMainMenu);
        // The type name is the save key; the save manager calls LoadGame, SaveGame and ResetData.
        Singleton<SaveGameManager>.Instance.Register (GetType ().ToString(), LoadGame, SaveGame, ResetData);
    }
    
    // Update is called once per frame
    void Update () {
    
        foreach(Adventure adv in m_CurrentAdventures){
            // Checked against the clock every frame, so an adventure whose time ran out while the
            // game was closed completes on the first frame after loading.
            if(adv.m_State == Adventure.State.Ongoing && adv.SecondsLeft() <= 0)
            {
                adv.CompleteAdventure();
            }
        }
    }

    void EnterMainMenu()
    {
        // Walks backwards so RemoveAt does not shift entries still to be visited.
        for(int i = (m_CurrentAdventures.Count - 1); i >= 0; --i)
        {
            if(m_CurrentAdventures[i].m_TutorialAdv)
            {
                m_CurrentAdventures.RemoveAt(i);
            }
        }
    }
    
    public bool DragonInAdventure(DragonID i_ID){
        foreach(Adventure adv in m_CurrentAdventures){
            if(adv.m_State == Adventure.State.Ongoing && adv.m_Dragon == i_ID)
                return true;
        }
        return false;
    }
    
    /// <summary>
    /// Returns the first adventure holding the dragon in any state, unlike the Ongoing and
    /// Completed checks beside it.
    /// </summary>
    public Adventure AdventureWithDragon(DragonID i_ID){
        foreach(Adventure adv in m_CurrentAdventures){
            if(adv.m_Dragon == i_ID)
                return adv;
        }
        return null;
    }

    public bool DragonCompleteAdventure(DragonID i_ID){
        foreach(Adventure adv in m_CurrentAdventures){
            if(adv.m_State == Adventure.State.Completed && adv.m_Dragon == i_ID)
                return true;
        }
        return false;
    }
    
    public string DragonTimeInAdventure(DragonID i_ID){
        foreach(Adventure adv in m_CurrentAdventures){
            if(adv.m_State == Adventure.State.Ongoing && adv.m_Dragon == i_ID)
                return adv.TimeLeft();
        }   
        return string.Empty;
    }


    public void GenerateAdventures(){
        // Both sides are in ticks; nothing happens until more than m_GenerationTime ticks have
        // passed since the last batch.
        if((System.DateTime.Now - m_LastAdventureGeneration).Ticks > m_GenerationTime)
        {
            for(int i = (m_CurrentAdventures.Count - 1); i >= 0; --i)
            {
                // Only unclaimed offers are discarded; ongoing and completed adventures stay.
                if(m_CurrentAdventures[i].m_State == Adventure.State.Available)
                {
                    m_CurrentAdventures.RemoveAt(i);
                }
            }

            // Holds only this batch's locations, so the new offers differ from each other.
            List<AdventureLocation> locs = new List<AdventureLocation>();
            // Integer Random.Range excludes its upper bound, giving 2 to 4 new offers.
            int adventures = UnityEngine.Random.Range(2, 5);
        
            for(int i = 0; i < adventures; i++)
            {
                Adventure adv = new Adventure();
                adv.m_State = Adventure.State.Available;
                adv.m_Dragon = DragonID.None;
                
                // There are six location values (0 to 5) and at most four picks, so the loop
                // always finds an unused one.
                do
                {
                    adv.m_Location = (AdventureLocation)UnityEngine.Random.Range(0,6);
                } while (locs.Contains(adv.m_Location));
                
                locs.Add(adv.m_Location);
                
                // Types 0 to 3. A princess is drawn for Rescue, and for Meet only where the
                // location data allows random meets; otherwise m_Princess keeps its default.
                adv.m_Type = (AdventureType)UnityEngine.Random.Range(0,4);
                if(adv.m_Type == AdventureType.Rescue){
                    adv.m_Princess = (PrincessID)UnityEngine.Random.Range(0,7);
                }
            
                if(adv.m_Type == AdventureType.Meet && Data.GetLocationData(adv.m_Location).m_RandomMeet)
                {
                    adv.m_Princess = (PrincessID)UnityEngine.Random.Range(0,7);
                }

                // Duration and XP both come from the same randomly chosen entry.
                var durData = m_DurationDatas[UnityEngine.Random.Range(0,m_DurationDatas.Count)];

                adv.m_Data.m_Duration = durData.m_Duration;
                adv.m_Data.m_XPReward = durData.m_XPReward;
                
                m_CurrentAdventures.Add(adv);
            }

            // Stamped after the batch, so the next refresh waits a full m_GenerationTime from now.
            m_LastAdventureGeneration = System.DateTime.Now;
        }
    }
    
    
    public void GenerateAdventure()
    {
        // Unlike GenerateAdventures, this collects locations from every current adventure in any
        // state, so the new offer never repeats a listed location.
        List<AdventureLocation> locs = new List<AdventureLocation>();
        foreach(Adventure a in m_CurrentAdventures)
        {
            locs.Add(a.m_Location);
        }
        
        // With fewer than six entries at most five locations are taken, so the loop below ends.
        // With six or more, nothing is added.
        if(locs.Count < 6)
        {            
            Adventure adv = new Adventure();
            adv.m_State = Adventure.State.Available;
            adv.m_Dragon = DragonID.None;
            
            do
            {
                adv.m_Location = (AdventureLocation)UnityEngine.Random.Range(0,6);
            } while (locs.Contains(adv.m_Location));
            
            locs.Add(adv.m_Location);
            
            adv.m_Type = (AdventureType)UnityEngine.Random.Range(0,4);
            if(adv.m_Type == AdventureType.Rescue)
            {
                adv.m_Princess = (PrincessID)UnityEngine.Random.Range(0,7);
            }
            
            if(adv.m_Type == AdventureType.Meet && Data.GetLocationData(adv.m_Location).m_RandomMeet)
            {
                adv.m_Princess = (PrincessID)UnityEngine.Random.Range(0,7);
            }
            
            var durData = m_DurationDatas[UnityEngine.Random.Range(0,m_DurationDatas.Count)];
            
            adv.m_Data.m_Duration = durData.m_Duration;
            adv.m_Data.m_XPReward = durData.m_XPReward;
            
            m_CurrentAdventures.Add(adv);
            
        }
        
        
        
    }
    
    public void RemoveAdventure(Adventure i_Adv){
        m_CurrentAdventures.Remove(i_Adv);
    }
    
    
    public Adventure GenerateAdventureTuto()
    {
        Adventure adv = new Adventure();
        adv.m_State = Adventure.State.Available;
        adv.m_Dragon = DragonID.None;
        
        adv.m_Location = AdventureLocation.VillageOfBookEnd;
        adv.m_Type = AdventureType.Meet;
        
        // Duration comes from the second entry and XP from the first.
        adv.m_Data.m_Duration = m_DurationDatas[1].m_Duration;
        adv.m_Data.m_XPReward = m_DurationDatas[0].m_XPReward;
        
        // The flag keeps this adventure out of saves and lets EnterMainMenu and AdventureTutorial
        // find it.
        adv.m_TutorialAdv = true;

        m_CurrentAdventures.Add(adv);
        
        // The adventure window must already exist; its locations are reset only after the tutorial
        // adventure is in the list.
        AdventureWindow aWindow = (AdventureWindow)Singleton<WindowManager>.Instance.GetWindow(WindowID.ID.AdventureWindow);

        aWindow.ResetLocationsForTuto();

        return adv;
    }

    public Adventure AdventureTutorial()
    {
        foreach(Adventure adv in m_CurrentAdventures)
        {
            if(adv.m_TutorialAdv)return adv;
        }
        return null;
    }
    
    public bool AdventureAvailable(){
        foreach(Adventure adv in m_CurrentAdventures){
            if(adv.m_State == Adventure.State.Available)
            return true;
        }
        
        return false;
    }
    
    public DragonID GetDragonID(PrincessID i_PrincessID){
        // Princess values not listed fall back to the same dragon as the first case.
        DragonID drag = DragonID.Braebyrn;
        switch(i_PrincessID){
            case PrincessID.AppleWhite:
                drag = DragonID.Braebyrn;
                break;
            case PrincessID.DarlingCharming:
                drag = DragonID.HeroWing;
                break;
            case PrincessID.HollyOHair:
                drag = DragonID.PrinceOfScales;
                break;
            case PrincessID.MadelineHatter:
                drag = DragonID.Crumpets;
                break;
            case PrincessID.RavenQueen:
                drag = DragonID.Nevermore;
                break;
            case PrincessID.PoppyOHair:
                drag = DragonID.Brushfire;
                break;
            case PrincessID.MelodyPiper:
                drag = DragonID.Deejay;
                break;
        }
        return drag;
    }
    
    
    // SAVE //
    public void ResetData()
    {
        // A fresh list means GenerateAdventures has no old offers to prune.
        m_CurrentAdventures = new List<Adventure>();
        m_LastAdventureGeneration = System.DateTime.Now.AddDays(-1);
		GenerateAdventures ();
    }
    
    public void SaveGame( System.IO.BinaryWriter ao_OutputStream )
    {
        // NO TUTO ADVENTURES !!! 

        List<Adventure> tempList = new List<Adventure>();

        // Walking backwards leaves tempList, and so the saved list, in reverse order of
        // m_CurrentAdventures.
        for(int i = (m_CurrentAdventures.Count - 1); i >= 0; --i)
        {
            if(!m_CurrentAdventures[i].m_TutorialAdv)
            {
                tempList.Add(m_CurrentAdventures[i]);
            }
        }

        // LoadGame reads these two items in the same order.
        DravatroSerializerClass<List<Adventure>, Adventure>.Write(ao_OutputStream, tempList);

        DravatroSerializer<long>.Write( ao_OutputStream, m_LastAdventureGeneration.Ticks );
    }
    
    public void LoadGame( System.IO.BinaryReader ao_InputStream )
    {                     
        // Replaces the list outright, so anything added before loading, tutorial adventures
        // included, is gone.
        DravatroSerializerClass<List<Adventure>, Adventure>.Read(ao_InputStream ,out m_CurrentAdventures);

        long ticks = 0;
        DravatroSerializer<long>.Read( ao_InputStream, ref ticks );
        m_LastAdventureGeneration = new DateTime( ticks );
    }
}
