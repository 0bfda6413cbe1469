using UnityEngine;

/// <summary>
/// The host's part for the start: it loads the boot level and runs its frames.
/// </summary>
public static class Program
{
    public static void Main()
    {
        EngineHost.LoadLevel(0);
        EngineHost.Run(1f);
    }
}
