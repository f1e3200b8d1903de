/// <summary>
/// Local notifications through the device's notification service: one pending notification per
/// type, each described by a Notify record.
/// </summary>
public class Notifications
{
    public enum Type
    {
        LIFE_RESTORE,
        ALL_LIVES_RESTORE,
        DAILY_BONUS_RESTORED
    }

    /// <summary>Schedules the type's notification in seconds, replacing one already pending.</summary>
    public static void SetNotificationTime(Type type, int seconds)
    {
        Notify notify = new Notify();
        notify.type = type;
        notify.notifId = type.ToString();
        notify.delaySeconds = seconds;
        notify.alertMessage = Localization.t("notification_" + type.ToString().ToLower());
        Device.LocalNotifications.Schedule(notify.notifId, notify.delaySeconds, notify.alertMessage);
    }

    /// <summary>Schedules the type's notification in days.</summary>
    public static void SetNotification(Type type, float days)
    {
        SetNotificationTime(type, (int)(days * 86400));
    }

    /// <summary>Cancels every pending notification of the game.</summary>
    public static void RemoveNotification()
    {
        Device.LocalNotifications.CancelAll();
    }
}
