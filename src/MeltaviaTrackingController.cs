using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The publisher's tracking: install, game start, Facebook login and purchases go to
/// UnityMeltaviaSDK, each with the device's id and OS version.
/// </summary>
public class MeltaviaTrackingController
{
    /// <summary>The device as the tracking SDK knows it: its MAC address.</summary>
    public static string GetId()
    {
        return UnityMeltaviaSDK.Instance().mac_adress;
    }

    public static string GetVersion()
    {
        return SystemInfo.operatingSystem;
    }

    public static void SendInstall()
    {
        Send("install", new Dictionary<string, string>());
    }

    public static void SendEnterGame()
    {
        Send("enter_game", new Dictionary<string, string>());
    }

    public static void SendFBLogin(string fbUserId)
    {
        Send("fb_login", new Dictionary<string, string> { { "fb_id", fbUserId } });
    }

    /// <summary>A store purchase: tier of the pack, the store's token, where it was bought from.</summary>
    public static void SendOrder(int tier, string purchaseToken, string productId, int level, string store, string from)
    {
        Send("order", new Dictionary<string, string>
        {
            { "tier", tier.ToString() },
            { "token", purchaseToken },
            { "product", productId },
            { "level", level.ToString() },
            { "store", store },
            { "from", from }
        });
    }

    private static void Send(string name, Dictionary<string, string> data)
    {
        data.Add("ident", GetId());
        data.Add("versionOS", GetVersion());
        UnityMeltaviaSDK.Instance().SendEvent(name, data);
    }
}
