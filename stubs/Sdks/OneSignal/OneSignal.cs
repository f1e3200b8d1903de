// Stand-in for the OneSignal push SDK: there is no push service on this machine, so tags go nowhere.
public class OneSignal
{
    public static void SendTag(string key, string value) { }
}
