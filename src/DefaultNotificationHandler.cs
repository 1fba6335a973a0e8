/// <summary>
/// Handler whose schedule and cancel do nothing, so calls made through it have no effect.
/// </summary>
public class DefaultNotificationHandler : BaseNotificationHandler
{
    public override void CancelScheduledNotification(string i_Id)
    {

    }

    public override void ScheduleNotificationWithMessage(string i_NotificationText, string i_NotificationTitle, System.DateTime i_FireDate, string i_Id)
    {

    }
}
