namespace GooglePlayGames.BasicApi.Events
{
    /// <summary>  Visibility of an event (whether it is shown to users or not). </summary>
    public enum EventVisibility
    {
        /// <summary> The event is hidden. </summary>
        Hidden = 1,
        /// <summary> The event is visible. </summary>
        Revealed = 2,
    };
}
