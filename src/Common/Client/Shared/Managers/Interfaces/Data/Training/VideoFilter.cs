namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Training
{
    /// <summary>
    /// The filter of the history video list.
    /// </summary>
    public class VideoFilter
    {
    }
}
