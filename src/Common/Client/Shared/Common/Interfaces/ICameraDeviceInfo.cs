namespace Alsaren.miviVel.Common.Client.Shared.Common.Interfaces
{
    /// <summary>
    /// A camera of the computer.
    /// </summary>
    public interface ICameraDeviceInfo
    {
        string Id { get; }

        string Name { get; }
    }
}
