/*
 * A two-valued outcome of changing a member's status: Success or Fail.
 */
namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data
{
    public enum ChangeMemberStatus
    {
        Success,
        Fail
    }
}
