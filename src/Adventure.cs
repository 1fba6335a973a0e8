/*
 * Holds one adventure offer and its run. StartAdventure sends the current dragon off and sets a
 * wall-clock finish time. The manager's per-frame check marks it Completed once SecondsLeft
 * reaches zero, and EndAdventure pays out XP and removes it from the manager's list. Remaining
 * time is recomputed from DateTime.Now on every query, so nothing here needs ticking. ReadBinary
 * and WriteBinary share one fixed field order, so a field added to one must go in the same place
 * in the other.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using DravatroSerialization;

[System.Serializable]
public class Adventure : IDravatroSerializable
{
    
    // ATTRIBUTES //
    
    public enum State{
        Available,
        Ongoing,
        Completed,
        /// <summary>
        /// Set by EndAdventure once the XP is paid, just before the adventure leaves the manager's
        /// list.
        /// </summary>
        None = -1
    }
    public State m_State;
    /// <summary>
    /// m_Duration is in ticks, as StartAdventure passes it to AddTicks and TimeSpan; m_XPReward is
    /// what EndAdventure pays out.
    /// </summary>
    public AdventureDatas.DurationData m_Data = new AdventureDatas.DurationData();
    
    public DragonID m_Dragon;
    public AdventureLocation m_Location;
    public AdventureType m_Type;
    public PrincessID m_Princess;
    
    /// <summary>
    /// Local wall-clock end of the run; every remaining-time query subtracts DateTime.Now from it.
    /// </summary>
    public DateTime m_TimeFinished;
    public float m_DurationSeconds;
    
    /// <summary>
    /// ReadBinary and WriteBinary leave this flag out.
    /// </summary>
    public bool m_CompletePopupOpen;
    public bool m_TutorialAdv;
    
    // METHODS //
    
    public void StartAdventure(){
		m_State = State.Ongoing;
        // The duration must already be in m_Data: 3000000000 ticks puts the finish five minutes
        // from now and makes m_DurationSeconds 300.
        m_TimeFinished = DateTime.Now.AddTicks(m_Data.m_Duration);
        m_DurationSeconds = (float)new TimeSpan(m_Data.m_Duration).TotalSeconds; 
		// Replaces the DragonID.None given at generation with whichever dragon is current at
		// start.
		m_Dragon = Singleton<DragonManager>.Instance.CurrentDragon.m_DragonID; 

        string channel = "pub.navigation.adventure";
        Dictionary<string, object> eventData = new Dictionary<string, object>();

        string advName = string.Empty;
        switch (m_Type)
        {
            case AdventureType.Collect:
                advName = "collect";
                break;
            case AdventureType.Explore:
                advName = "explore";
                break;
            case AdventureType.Meet:
                advName = "meet";
                break;
            case AdventureType.Rescue:
                // Each capital letter gets an underscore before it and the result is lowercased,
                // so an enum name AbcDef gives "rescue__abc_def".
                advName = "rescue_" + Regex.Replace(m_Princess.ToString(), "[A-Z]", "_$0").ToLower();
                break;
        }

        eventData.Add("adventure_name", advName);
        eventData.Add("adventure_location", Regex.Replace(m_Location.ToString(), "[A-Z]", "_$0").ToLower());
        eventData.Add("time", m_DurationSeconds.ToString());
        eventData.Add("dragon", m_Dragon.ToString().ToLower());

        Upsight.recordCustomEvent(channel, eventData);
    }
    
    public void CompleteAdventure(){
        m_State = State.Completed;   
    }
    
    public void EndAdventure(){
        if(!this.Equals(null))
        {
            DragonManager.DragonInfo dinfo = Singleton<DragonManager>.Instance.GetDragonInfo(m_Dragon);
            // If the dragon info or the duration data is missing, nothing happens: no XP, no state
            // change, and the adventure stays listed.
            if(dinfo != null)
            {
                if(m_Data != null)
                {
                    if(dinfo.m_AdventureRequest == true)
                    {
                        dinfo.m_AdventureCompleted = true;
                    }
                    Singleton<DragonManager>.Instance.SpawnXP(m_Data.m_XPReward, m_Dragon);
                    
                    m_State = State.None;
                    m_Dragon = DragonID.None;
                    // Removal comes last; because it edits m_CurrentAdventures, this must not be
                    // called from inside a foreach over that list.
                    Singleton<AdventureManager>.Instance.RemoveAdventure(this);
                }
            }
        }
    }
    
    public int SkipGems(){
        // Cost per second times remaining seconds, floored and clamped at zero. At 1.0 per second
        // with 90.6 s left this is 90 gems; past the finish time the negative product clamps to 0.
        float skip = Singleton<AdventureManager>.Instance.m_SkipCostPerSecond * (float)this.GetDuration().TotalSeconds;
        return (int)Mathf.Clamp(Mathf.Floor(skip), 0, Mathf.Infinity);
    }
    
    public string TimeLeft(){
        double seconds = this.SecondsLeft();
        if(seconds > 0)
        {
            // With 125.7 s left this gives 2 minutes and 5 seconds. ":0#" prints a literal colon
            // and at least two digits, so the result is "2:05".
            int minutes = (int)(seconds / 60);
            seconds = (int)(seconds % 60);
            return minutes.ToString("0") + seconds.ToString(":0#");
        }
        // Also returned once the finish time has passed, since SecondsLeft goes negative.
        return "0:00";
    }
    
    public string TotalTime(){
        // Same formatting as TimeLeft, but from the full configured duration instead of the time
        // remaining.
        double seconds = new TimeSpan(m_Data.m_Duration).TotalSeconds;
        if(seconds > 0)
        {
            int minutes = (int)(seconds / 60);
            seconds = (int)(seconds % 60);
            return minutes.ToString("0") + seconds.ToString(":0#");
        }
        return "0:00";
    }
    
    public float SecondsLeft(){
        // Negative after the finish time, so callers test for <= 0.
        return (float)this.GetDuration().TotalSeconds;
    }
    
    private TimeSpan GetDuration(){
        return m_TimeFinished - DateTime.Now;   
    }
    
    // SERIALIZATION //
    
    public IDravatroSerializable ReadBinary (System.IO.BinaryReader aInput)
    {
        int state = 0;
        // Read order: state, dragon, location, type, princess, finish ticks, duration seconds,
        // duration data, tutorial flag.
        DravatroSerializer<int>.Read(aInput, ref state);
        m_State = (State)state;

        int drag = 0;
        DravatroSerializer<int>.Read(aInput, ref drag);
        m_Dragon = (DragonID)drag;

        int loct = 0;
        DravatroSerializer<int>.Read(aInput, ref loct);
        m_Location = (AdventureLocation)loct;

        int type = 0;
        DravatroSerializer<int>.Read(aInput, ref type);
        m_Type = (AdventureType)type;

        int prin = 0;
        DravatroSerializer<int>.Read(aInput, ref prin);
        m_Princess = (PrincessID)prin;

        long time = 0;
        DravatroSerializer<long>.Read(aInput, ref time);
        // The stored ticks restore the same instant, so an adventure keeps counting down while the
        // game is closed.
        m_TimeFinished = new DateTime(time);

        DravatroSerializer<float>.Read(aInput, ref m_DurationSeconds);

        m_Data.ReadBinary(aInput);

        DravatroSerializer<bool>.Read(aInput, ref m_TutorialAdv);

        return this;
    }

    public void WriteBinary (System.IO.BinaryWriter aOutput)
    {
        DravatroSerializer<int>.Write(aOutput, (int)m_State);
        DravatroSerializer<int>.Write(aOutput, (int)m_Dragon);
        DravatroSerializer<int>.Write(aOutput, (int)m_Location);
        DravatroSerializer<int>.Write(aOutput, (int)m_Type);
        DravatroSerializer<int>.Write(aOutput, (int)m_Princess);
        DravatroSerializer<long>.Write(aOutput, m_TimeFinished.Ticks);
        DravatroSerializer<float>.Write(aOutput, m_DurationSeconds);
        // A null m_Data is replaced so the stream always holds a duration block for ReadBinary to
        // consume.
        if(m_Data == null)
        {
            m_Data = new AdventureDatas.DurationData();
        }
        m_Data.WriteBinary(aOutput);


        DravatroSerializer<bool>.Write(aOutput, m_TutorialAdv);
    }
}
