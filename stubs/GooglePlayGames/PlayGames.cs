// Stand-in for the Play Games plug-in types that the plug-in files in src/GooglePlayGames name:
// empty declarations, no game file uses them.
namespace GooglePlayGames
{
    public interface TokenClient
    {
    }
}

namespace GooglePlayGames.Native.PInvoke
{
    public class PlatformConfiguration
    {
    }
}

namespace GooglePlayGames.BasicApi
{
    public enum CommonStatusCodes
    {
    }

    public enum ResponseStatus
    {
    }

    public struct PlayGamesClientConfiguration
    {
    }

    public class PlayerStats
    {
    }
}

namespace GooglePlayGames.BasicApi.Events
{
    public interface IEvent
    {
    }
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
    public class Invitation
    {
    }

    public class TurnBasedMatch
    {
    }
}
