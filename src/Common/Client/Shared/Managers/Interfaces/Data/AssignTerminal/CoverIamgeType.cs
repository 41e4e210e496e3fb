namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.AssignTerminal
{
    /// <summary>
    /// The size of a terminal cover picture.
    /// </summary>
    public enum CoverIamgeType
    {
        Thumbnail,
        HD,
        Small
    }
}
