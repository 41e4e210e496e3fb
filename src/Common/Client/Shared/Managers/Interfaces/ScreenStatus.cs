/*
 * The two screen orientations; Portrait is the enum's default value.
 */
namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces
{
    public enum ScreenStatus
    {
        Portrait,
        Landscape
    }
}
