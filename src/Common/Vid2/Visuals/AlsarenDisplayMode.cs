/*
 * Lists display modes; Normal, the only member, is 0 and so the default.
 */
namespace Alsaren.miviVel.Common.Vid2.Visuals
{
    public enum AlsarenDisplayMode
    {
        Normal
    }
}
