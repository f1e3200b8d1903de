using UnityEngine;

/// <summary>
/// Store page of the game for the rate-us link.
/// </summary>
public class RateUsSetting
{
    /// <summary>The app's package id on Google Play, as it is built.</summary>
    public static string getAndroidID()
    {
        return Application.identifier;
    }
}
