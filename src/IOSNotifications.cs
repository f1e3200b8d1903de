/// <summary>
/// iOS 8 and later show local notifications only after the player has allowed them.
/// </summary>
public class IOSNotifications
{
    public static void EnableLocalNotificationIOS8()
    {
        Device.LocalNotifications.RequestPermission();
    }
}
