/*
 * A text shape is either still being edited or finished.
 */
namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces
{
    public enum TextShapeState
    {
        Editing,
        Finished
    }
}
