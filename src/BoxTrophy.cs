/// <summary>
/// A mod won from a prize box.
/// </summary>
public static class BoxTrophy
{
    // The mod is fully upgraded and every point is set on the ship.
    public static void SetupModeOnShip (Modificator mod)
    {
        mod.Points = mod.AllPoints;
        mod.SetPoints = mod.Points;
    }
}
