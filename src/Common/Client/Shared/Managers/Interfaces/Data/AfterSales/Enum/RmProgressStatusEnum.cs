/*
 * Progress states: still progressing, or ended as finished, canceled, failed.
 */
namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.AfterSales.Enum
{
    public enum RmProgressStatusEnum
    {
        Progressing,
        Finished,
        Canceled,
        Failed
    }
}
