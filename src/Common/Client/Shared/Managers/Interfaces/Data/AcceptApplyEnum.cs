/*
 * Outcomes of accepting an apply: success, failure, or handled by another.
 */
namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data
{
    public enum AcceptApplyEnum
    {
        Success,
        Fail,
        HandledByOther
    }
}
