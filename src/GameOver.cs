/// <summary>
/// The end of a stage: Wait is set while a final crate holds the stage open.
/// </summary>
public static class GameOver
{
    public static bool Wait;
}
