/*
 * Singleton component that schedules four fixed return reminders when the app loses focus or
 * pauses, and cancels them when it comes back. Awake creates the handler, and every schedule or
 * cancel goes through it, so none of these methods can run before Awake. Each reminder has its own
 * fixed string id, and later cancels find the reminders by those ids.
 */
using System;
using UnityEngine;

public class NotificationManager : Singleton<NotificationManager>
{
    public const string NOTIFICATION_1_DAY = "1Day";
    public const string NOTIFICATION_2_DAYS = "2Days";
    public const string NOTIFICATION_7_DAYS = "7Days";
    public const string NOTIFICATION_14_DAYS = "14Days";

    private BaseNotificationHandler m_NotificationHandler;

    public override void Awake()
    {
        base.Awake();

        m_NotificationHandler = new AndroidNotificationHandler();
    }

    void Start()
    {
        // Clears reminders left over from an earlier session at launch.
        CancelNotifications();
    }

    public void ScheduleNotificationWithMessage(string i_NotificationText, string i_NotificationTitle, System.DateTime i_FireDate, string i_Id)
    {
        m_NotificationHandler.ScheduleNotificationWithMessage( i_NotificationText, i_NotificationTitle, i_FireDate, i_Id );
    }

    public void CancelScheduledNotification(string i_Id)
    {
        m_NotificationHandler.CancelScheduledNotification(i_Id);
    }
    
    public void FireNotifications()
    {
        // Cancels first, so when both focus loss and pause trigger this method, the earlier set is
        // cleared before the new one is scheduled.
        CancelNotifications();

        // The reminder under the 1-day id is set 12 hours ahead, and the others 2, 7 and 14 days
        // ahead.
        System.DateTime time1Day = System.DateTime.Now.AddHours(12f);
        System.DateTime time2Days = System.DateTime.Now.AddDays(2);
        System.DateTime time7Days = System.DateTime.Now.AddDays(7);
        System.DateTime time14Days = System.DateTime.Now.AddDays(14);

        // The message variant depends on whether more than one dragon is unlocked: 2 unlocked
        // dragons pick the more-dragons texts, and 1 picks the one-dragon texts.
        bool hasMoreThanOneDragon = Singleton<DragonManager>.Instance.DragonsUnlocked() > 1;

        string title = Singleton<LocalizationManager>.Instance.GetString(LocID.id_LocalNotif_Title);
        string text1day = Singleton<LocalizationManager>.Instance.GetString( hasMoreThanOneDragon ? LocID.id_LocalNotif_1Day_WhenHasMoreDragons : LocID.id_LocalNotif_1Day_WhenHasOneDragons );
        string text2Days = Singleton<LocalizationManager>.Instance.GetString( hasMoreThanOneDragon ? LocID.id_LocalNotif_2Days_WhenHasMoreDragons : LocID.id_LocalNotif_2Days_WhenHasOneDragons );
        string text7Days = Singleton<LocalizationManager>.Instance.GetString( hasMoreThanOneDragon ? LocID.id_LocalNotif_7Days_WhenHasMoreDragons : LocID.id_LocalNotif_7Days_WhenHasOneDragons );
        string text14Days = Singleton<LocalizationManager>.Instance.GetString( hasMoreThanOneDragon ? LocID.id_LocalNotif_14Days_WhenHasMoreDragons : LocID.id_LocalNotif_14Days_WhenHasOneDragons );
        
        ScheduleNotificationWithMessage(text1day, title, time1Day, NOTIFICATION_1_DAY);
        ScheduleNotificationWithMessage(text2Days, title, time2Days, NOTIFICATION_2_DAYS);
        ScheduleNotificationWithMessage(text7Days, title, time7Days, NOTIFICATION_7_DAYS);
        ScheduleNotificationWithMessage(text14Days, title, time14Days, NOTIFICATION_14_DAYS);
    }

    void CancelNotifications()
    {
        CancelScheduledNotification(NOTIFICATION_1_DAY);
        CancelScheduledNotification(NOTIFICATION_2_DAYS);
        CancelScheduledNotification(NOTIFICATION_7_DAYS);
        CancelScheduledNotification(NOTIFICATION_14_DAYS);
    }

    void OnApplicationFocus(bool i_FocusStatus)
    {
        // Losing focus schedules the reminders, and gaining focus cancels them.
        if (!i_FocusStatus)
        {
            FireNotifications();
        }
        else
        {
            CancelNotifications();
        }
    }

    void OnApplicationPause(bool i_PauseStatus)
    {
        // Pausing schedules the reminders and resuming cancels them, the same as the focus
        // handling.
        if (i_PauseStatus)
        {
            FireNotifications();
        }
        else
        {
            CancelNotifications();
        }
    }
}
