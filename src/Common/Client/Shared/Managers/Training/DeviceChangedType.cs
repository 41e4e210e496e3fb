namespace Alsaren.miviVel.Common.Client.Shared.Managers.Training
{
    /// <summary>
    /// The kind of device that changed while a course is pushed.
    /// </summary>
    public enum DeviceChangedType
    {
        Audio,
        Camera,
        Terminal
    }
}
