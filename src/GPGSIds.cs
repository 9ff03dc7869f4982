/// <summary>
/// Gathers one string constant per level-clear achievement, for levels 1 through 10. They are
/// declared out of numeric order, which has no effect because callers refer to each constant by
/// name. Code that unlocks or reports an achievement can pass these constants instead of repeating
/// the raw ID text.
/// </summary>
public static class GPGSIds
{
    public const string achievement_level_9_clear = "ACHIEVEMENT_LEVEL_9_CLEAR_ID";
    public const string achievement_level_2_clear = "ACHIEVEMENT_LEVEL_2_CLEAR_ID";
    public const string achievement_level_1_clear = "ACHIEVEMENT_LEVEL_1_CLEAR_ID";
    public const string achievement_level_8_clear = "ACHIEVEMENT_LEVEL_8_CLEAR_ID";
    public const string achievement_level_7_clear = "ACHIEVEMENT_LEVEL_7_CLEAR_ID";
    public const string achievement_level_4_clear = "ACHIEVEMENT_LEVEL_4_CLEAR_ID";
    public const string achievement_level_3_clear = "ACHIEVEMENT_LEVEL_3_CLEAR_ID";
    public const string achievement_level_10_clear = "ACHIEVEMENT_LEVEL_10_CLEAR_ID";
    public const string achievement_level_6_clear = "ACHIEVEMENT_LEVEL_6_CLEAR_ID";
    public const string achievement_level_5_clear = "ACHIEVEMENT_LEVEL_5_CLEAR_ID";
}
