/*
 * An immutable four-sided thickness. JSON fills it through the four-argument constructor, whose
 * parameter names match the properties. The one-argument form sets every side alike, so new
 * RTThickness(2) is 2 on all four sides.
 */
using Newtonsoft.Json;

namespace Alsaren.miviVel.Report.Shared.Interfaces
{
    /// <summary>
    /// Space around the four sides, in points.
    /// </summary>
    public struct RTThickness
    {
        public double Left { get; }

        public double Top { get; }

        public double Right { get; }

        public double Bottom { get; }

        public RTThickness(double uniformLength)
            : this(uniformLength, uniformLength, uniformLength, uniformLength)
        {
        }

        [JsonConstructor]
        public RTThickness(double left, double top, double right, double bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }
    }
}
