// Stand-in for the publisher's tracking SDK (UnityMeltaviaSDK): the device's MAC address and the tracking events it is sent.
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;

public class UnityMeltaviaSDK
{
    static readonly UnityMeltaviaSDK instance = new UnityMeltaviaSDK();

    public static UnityMeltaviaSDK Instance() { return instance; }

    // The first network interface with a hardware address, "aa:bb:cc:dd:ee:ff"; empty when there is none.
    public string mac_adress = NetworkInterface.GetAllNetworkInterfaces().Select(i => i.GetPhysicalAddress().GetAddressBytes())
        .Where(a => a.Any(x => x != 0)).Select(a => string.Join(":", a.Select(x => x.ToString("x2")))).FirstOrDefault() ?? string.Empty;

    public readonly List<(string Name, Dictionary<string, string> Data)> Sent = new List<(string, Dictionary<string, string>)>();

    public void SendEvent(string name, Dictionary<string, string> data) { Sent.Add((name, data)); }
}
