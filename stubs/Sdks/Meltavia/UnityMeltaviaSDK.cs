// Stand-in for the publisher's tracking SDK (UnityMeltaviaSDK): the device's MAC address; there is no tracking server on this machine, so events go nowhere.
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

    public void SendEvent(string name, Dictionary<string, string> data) { }
}
