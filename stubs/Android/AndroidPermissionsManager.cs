// Stand-in for the Android runtime permissions plugin: the permissions the device has granted, and the user's answer to a request, both set by the host.
using System;
using System.Collections.Generic;

public class AndroidPermissionCallback
{
    internal readonly Action<string> granted;
    internal readonly Action<string> denied;

    public AndroidPermissionCallback(Action<string> onGranted, Action<string> onDenied)
    {
        granted = onGranted;
        denied = onDenied;
    }
}

public static class AndroidPermissionsManager
{
    public static readonly HashSet<string> Granted = new HashSet<string>();
    // How the user answers a request.
    public static bool GrantRequests = true;

    public static bool IsPermissionGranted(string permissionName) { return Granted.Contains(permissionName); }

    public static void RequestPermission(string[] permissionNames, AndroidPermissionCallback callback)
    {
        foreach (string name in permissionNames)
        {
            if (GrantRequests)
            {
                Granted.Add(name);
                callback.granted(name);
            }
            else
            {
                callback.denied(name);
            }
        }
    }
}
