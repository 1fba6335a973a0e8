/*
 * Schedules and cancels Android local notifications through static calls on a Java class, made
 * with Unity's Java bridge. Each call opens the class and releases it in a using block. Both
 * methods hash the string id the same way, so a cancel reaches the notification that a schedule
 * made.
 */
using System.Text;
using UnityEngine;

public class AndroidNotificationHandler : BaseNotificationHandler
{
    public override void CancelScheduledNotification( string i_Id )
    {
        using ( AndroidJavaClass notificationManager = new AndroidJavaClass("com.Galdavo.UnityNotificationManager") )
        {
            // CRC32 of the id's UTF-8 bytes, cast to int, so equal strings give equal numbers.
            object[] parameters = {
                (int)DRAVATRO.CRC32.Compute(Encoding.UTF8.GetBytes(i_Id))
            };

            notificationManager.CallStatic("CancelNotification", parameters);
        }
    }

    public override void ScheduleNotificationWithMessage( string i_NotificationText, string i_NotificationTitle, System.DateTime i_FireDate, string i_Id )
    {
        using (AndroidJavaClass notificationManager = new AndroidJavaClass("com.Galdavo.UnityNotificationManager"))
        {
            // The delay is counted in milliseconds from now: a date 2 hours ahead gives 7,200,000,
            // and a past date gives a negative value.
            long notificationTime = (long)(i_FireDate - System.DateTime.Now).TotalMilliseconds;

            object[] parameters = {
                (int)DRAVATRO.CRC32.Compute(Encoding.UTF8.GetBytes(i_Id)),
                notificationTime,
                i_NotificationTitle,             // Title
                i_NotificationText,               // Msg
                string.Empty,                    // sound
                0,                          //vibrate
                0,                          // Lights
                0,                          //Priority
                "notify_icon_big",          // iconIDName
                "notify_icon_small",        //smallIconIDName
                16729156,                   // Color notification
                0,                          // Repeats
                "com.Galdavo.MainActivity" // Class name 
            };

            notificationManager.CallStatic("SetNotification", parameters);
        }
    }
}
