/*
 * Outcomes of an apply: success, failure, already exists, or requested by another.
 */
namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data
{
    public enum ApplyResult
    {
        Success,
        Fail,
        ApplyAlreadyExist,
        ApplyAlreadyRequestByOther
    }
}
