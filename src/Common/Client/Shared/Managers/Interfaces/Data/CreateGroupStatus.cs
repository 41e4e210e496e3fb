/*
 * Outcomes of creating a group, including a duplicated name.
 */
namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data
{
    public enum CreateGroupStatus
    {
        Success,
        Fail,
        DuplicatedName
    }
}
