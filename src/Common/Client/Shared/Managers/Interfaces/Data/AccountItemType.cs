/*
 * Identifies one account field: user name, nick name, full name, avatar.
 */
namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data
{
    public enum AccountItemType
    {
        UserName,
        NickName,
        FullName,
        SmallAvatar
    }
}
