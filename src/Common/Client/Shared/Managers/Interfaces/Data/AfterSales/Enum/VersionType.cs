namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.AfterSales.Enum
{
    /// <summary>
    /// Whether a version names the terminal's application or its OS.
    /// </summary>
    public enum VersionType
    {
        Software,
        Os
    }
}
