namespace Alsaren.miviVel.Common.Client.Shared.Common.Enums
{
    /// <summary>
    /// Icons the platform supplies.
    /// </summary>
    public enum SystemIcon
    {
        DefaultUser
    }
}
