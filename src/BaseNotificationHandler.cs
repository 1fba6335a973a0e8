/// <summary>
/// Contract for scheduling a notification at a date under a string id, and for cancelling it by
/// that id.
/// </summary>
public abstract class BaseNotificationHandler
{
    public abstract void ScheduleNotificationWithMessage(string i_NotificationText, string i_NotificationTitle, System.DateTime i_FireDate, string i_Id);
    public abstract void CancelScheduledNotification( string i_Id );
}
