/*
 * Outcomes of creating a chat table, including invalid users and non-friends.
 */
namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data
{
    public enum CreateChatTableStatus
    {
        Success,
        Fail,
        HasInvalidUsers,
        NotFriends
    }
}
