using Newtonsoft.Json;

namespace Alsaren.miviVel.Report.Shared.Interfaces
{
    /// <summary>
    /// Page width and height in points.
    /// </summary>
    public struct RTPageSize
    {
        /// <summary>
        /// 210 mm by 297 mm.
        /// </summary>
        public static RTPageSize A4 => new RTPageSize(595.28, 841.89);

        public double Width { get; }

        public double Height { get; }

        [JsonConstructor]
        public RTPageSize(double width, double height)
        {
            Width = width;
            Height = height;
        }
    }
}
