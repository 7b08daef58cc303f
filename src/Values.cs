/// <summary>
/// Constants and switches shared by the game's scripts.
/// </summary>
public static class Values
{
    // The end-of-level camera animation: the camera rises behind the player and tilts down.
    public const float CAMERA_ANIMATION_ADDITIONAL_WAIT_TIME_AFTER_COMPLETE = 1f;
    public const float CAMERA_ANIMATION_PLAYER_FLY_START_DELAY = 0.3f;
    public const float CAMERA_ANIMATION_START_DELAY = 0.5f;
    public const float CAMERA_ANIMATION_END_Y_VALUE = 6f;
    public const float CAMERA_ANIMATION_END_Z_VALUE = -4f;
    public const float CAMERA_ANIMATION_COMPLETE_DURATION = 1f;
    public const float CAMERA_ANIMATION_ROTATION_END_X_VALUE = 300f;

    /// <summary>
    /// A stage's second ring, outerCircleType1, is in play.
    /// </summary>
    public static bool CiftEngelActiveStatus;
    public static bool NoAds;
}
