// Stand-in for the game's remote configuration (FirebaseController), a server's values: plain
// defaults that the host may set.
public static class FirebaseController
{
    public static bool DoCameraAnimationAtTheEndOfLevel;
    public static int GrayScaleColorId;
    public static bool UseMandalaTextures;

    internal static void reset()
    {
        DoCameraAnimationAtTheEndOfLevel = false;
        GrayScaleColorId = 0;
        UseMandalaTextures = false;
    }
}
