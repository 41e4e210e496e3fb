namespace Alsaren.miviVel.Common.Client.Shared.Common.Enums
{
    /// <summary>
    /// What became of a request to be friends or to join a group.
    /// </summary>
    public enum ApplyStatus
    {
        Unhandle,
        Accept,
        Reject
    }
}
