namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Report.Interfaces
{
    /// <summary>
    /// An item the patient page of the report editor lists.
    /// </summary>
    public interface IShowDataContainer
    {
    }
}
