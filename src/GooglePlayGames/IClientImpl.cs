namespace GooglePlayGames
{
    using System;
    using GooglePlayGames.BasicApi;
    using GooglePlayGames.Native.PInvoke;

    /// <summary>
    /// Internal interface through which the Play Games client reaches native platform calls.
    /// </summary>
    internal interface IClientImpl
    {
        // Native udnerpinnings for client:
        PlatformConfiguration CreatePlatformConfiguration(PlayGamesClientConfiguration clientConfig);

        // Retrieves a new client-side authentication token.
        TokenClient CreateTokenClient(bool reset);

        // Retrieves the specified player's statistics.
        void GetPlayerStats(IntPtr apiClientPtr, Action<CommonStatusCodes,
                            PlayerStats> callback);

        /// <summary>
        /// Popups for the given api client appear at the placement set by gravity.
        /// </summary>
        void SetGravityForPopups(IntPtr apiClient, Gravity gravity);
    }
}
