/*
 * Declares the handler that gets a received invitation and a flag saying whether it should be
 * accepted automatically.
 */
namespace GooglePlayGames.BasicApi
{
    public delegate void InvitationReceivedDelegate(Multiplayer.Invitation invitation, bool shouldAutoAccept);
}
