/// <summary>
/// The running stage's state: its time, scores, the coins and crystals picked up, the kills and
/// its end. CameraSlider resets it when a stage starts.
/// </summary>
public static class StageEnviroment
{
    public static float Time;
    public static int Scores;
    public static int Coins;
    public static int Crystals;
    public static int DestroyEnemy;
    public static int KillBoss;
    public static bool Win;
    public static bool Lose;
    public static bool isBossAppear;
    public static int DistanceBoostOnStage;

    public static void Reset ()
    {
        Time = 0;
        Scores = 0;
        Coins = 0;
        Crystals = 0;
        DestroyEnemy = 0;
        KillBoss = 0;
        Win = false;
        Lose = false;
        isBossAppear = false;
        DistanceBoostOnStage = 0;
    }
}
