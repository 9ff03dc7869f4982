/*
 * Defines enums for the Play Games client. They cover the data source, the placement of popups,
 * the leaderboard collection, start point and time span, and the video capture mode, overlay state
 * and quality. The numbers are set explicitly, so each member maps to a fixed integer code rather
 * than to its position.
 */
namespace GooglePlayGames.BasicApi
{
    /// <summary> Where data is read from. </summary>
    public enum DataSource
    {
        ReadCacheOrNetwork = 0,
        ReadNetworkOnly = 1,
    }

    /// <summary> Placement of popups on the screen. </summary>
    public enum Gravity
    {
        TOP = 48,
        BOTTOM = 80,
        LEFT = 3,
        RIGHT = 5,
        CENTER_HORIZONTAL = 1,
    }

    public enum LeaderboardCollection
    {
        Public = 1,
        Social = 2,
    }

    public enum LeaderboardStart
    {
        TopScores = 1,
        PlayerCentered = 2,
    }

    public enum LeaderboardTimeSpan
    {
        Daily = 1,
        Weekly = 2,
        AllTime = 3,
    }

    public enum VideoCaptureMode
    {
        /// <summary>
        /// Unknown is -1, below every real mode, so it can never be mistaken for File or Stream.
        /// </summary>
        Unknown = -1,
        File = 0,
        Stream = 1,
    }

    public enum VideoCaptureOverlayState
    {
        Unknown = -1,
        Shown = 1,
        Started = 2,
        Stopped = 3,
        Dismissed = 4,
    }

    public enum VideoQualityLevel
    {
        Unknown = -1,
        SD = 0,
        HD = 1,
        XHD = 2,
        FullHD = 3,
    }
}
