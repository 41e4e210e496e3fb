namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Training
{
    /// <summary>
    /// A changed detail of a video. The names that match a LocalVideo property are found by name
    /// when two copies of a video are compared.
    /// </summary>
    public enum VideoDetailItemType
    {
        Title,
        PosterToken,
        PosterByte,
        Duration,
        Size,
        Description,
        Url,
        Importance,
        Permissions
    }
}
