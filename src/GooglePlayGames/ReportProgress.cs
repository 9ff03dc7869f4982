/*
 * Declares a delegate that reports progress for an ID and passes a success flag to a callback.
 */
namespace GooglePlayGames
{
    using System;

    internal delegate void ReportProgress(string id, double progress, Action<bool> callback);
}
