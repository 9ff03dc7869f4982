// Stand-in for the I2 Localization plug-in: the game names its namespace only in a using.
namespace I2.Loc
{
    public static class LocalizationManager
    {
    }
}
