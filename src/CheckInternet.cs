using UnityEngine;

/// <summary>
/// Tells whether the device can reach the internet.
/// </summary>
public static class CheckInternet
{
    public static bool getInternetConnect()
    {
        return Application.internetReachability != NetworkReachability.NotReachable;
    }
}
