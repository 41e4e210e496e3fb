namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces
{
    /// <summary>
    /// Settings the platform reads and writes for the client.
    /// </summary>
    public interface ISetting
    {
    }
}
