/// <summary>
/// The end of a stage: Wait is set when a final crate comes.
/// </summary>
public static class GameOver
{
    public static bool Wait;
}
