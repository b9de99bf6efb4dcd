public static class Const
{
    public const bool USE_WWISE = true;

    /// <summary>
    /// Layer mask of the ground, which lies on layer 8.
    /// </summary>
    public const int GROUND_LAYER = 1 << 8;

    public const float GROUND_Y = 0f;
}
