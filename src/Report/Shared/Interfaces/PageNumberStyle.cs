/*
 * Chooses whether page numbers show alone or with the total.
 */
namespace Alsaren.miviVel.Report.Shared.Interfaces
{
    public enum PageNumberStyle
    {
        Number,
        NumberAndTotalNumber
    }
}
