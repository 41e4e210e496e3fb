namespace Alsaren.miviVel.Common.Client.Shared.Plugins.AfterSales.ViewModels
{
    /// <summary>
    /// The time ranges offered for a log fetch; the names are shown and parsed back.
    /// </summary>
    public enum DateType
    {
        All,
        LastInOneMonth,
        LastInOneWeek,
        LastInTwentyFourHours,
        CustomTimeRange
    }
}
