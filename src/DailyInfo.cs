/*
 * Stores a dragon identifier with the last day checked and serializes them as an int followed by a
 * long tick count, which ReadBinary reads back in that same order.
 */
using UnityEngine;
using System;

[Serializable]
public class DailyInfo : DravatroSerialization.IDravatroSerializable
{
    public DragonID m_DragonID;
    public DateTime m_LastDayChecked;

    public DailyInfo()
    {
        m_DragonID = DragonID.None;
        // DateTime.Today is midnight, so the default is midnight one day before today.
        m_LastDayChecked = DateTime.Today.AddDays(-1);
    }

    public DailyInfo(DragonID i_ID, DateTime i_Date)
    {
        m_DragonID = i_ID;
        m_LastDayChecked = i_Date;
    }

    /// <summary>
    /// Copies both fields; a null source throws NullReferenceException.
    /// </summary>
    public DailyInfo(DailyInfo ao_SourceInfo)
    {
        m_DragonID = ao_SourceInfo.m_DragonID;
        m_LastDayChecked = ao_SourceInfo.m_LastDayChecked;
    }

    public DravatroSerialization.IDravatroSerializable ReadBinary(System.IO.BinaryReader aInput)
    {
        int loDragonID = -1;
        long loDateTicks = -1L;
        DravatroSerialization.DravatroSerializer<int>.Read(aInput, ref loDragonID);
        DravatroSerialization.DravatroSerializer<long>.Read(aInput, ref loDateTicks);
        m_DragonID = (DragonID)loDragonID;
        // Only ticks are stored, so the restored value's Kind is Unspecified.
        m_LastDayChecked = new DateTime(loDateTicks);
        return this;
    }

    public void WriteBinary(System.IO.BinaryWriter aOutput)
    {
        DravatroSerialization.DravatroSerializer<int>.Write(aOutput, (int)m_DragonID);
        DravatroSerialization.DravatroSerializer<long>.Write(aOutput, m_LastDayChecked.Ticks);
    }
}
