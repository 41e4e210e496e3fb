/*
 * Lists the ways an image can be stretched to fit its area.
 */
namespace Alsaren.miviVel.Report.Shared.Interfaces
{
    public enum ImageStretch
    {
        None,
        Fill,
        Uniform,
        UniformToFill

    }
}
