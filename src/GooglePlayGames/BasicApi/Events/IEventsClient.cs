namespace GooglePlayGames.BasicApi.Events
{
    using System;
    using System.Collections.Generic;

    /// <summary>Interface for the events client.</summary>
    public interface IEventsClient
    {
        /// <summary>
        /// Fetches all events accessible by the requesting player.\
        /// </summary>
        /// <param name="source">Source.</param>
        /// <param name="callback">Callback.</param>
        void FetchAllEvents(DataSource source,
            Action<ResponseStatus, List<IEvent>> callback);

        /// <summary>
        /// Fetches the specified event accessible by the requesting player.
        /// </summary>
        /// <param name="source">Source.</param>
        /// <param name="eventId">Event identifier.</param>
        /// <param name="callback">Callback.</param>
        void FetchEvent(DataSource source,
            string eventId,
            Action<ResponseStatus, IEvent> callback);

        /// <summary>
        /// Increments the specified event.
        /// </summary>
        /// <param name="eventId">Event identifier.</param>
        /// <param name="stepsToIncrement">Steps to increment.</param>
        void IncrementEvent(string eventId, uint stepsToIncrement);
    }
}
