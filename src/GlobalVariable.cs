/// <summary>
/// Static flags and car health kept as process-wide state; Program.Main switches the bool fields by
/// name from input words.
/// </summary>
public static class GlobalVariable
{
    public static bool isFire;
    public static bool isRace;
    public static bool isReverse;
    public static bool isBoast;
    public static bool isTouchGround;
    public static bool levelFailed;
    public static bool gamePause;
    public static float carHealth;
}
