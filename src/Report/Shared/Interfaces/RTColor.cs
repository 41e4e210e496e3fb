using Newtonsoft.Json;

namespace Alsaren.miviVel.Report.Shared.Interfaces
{
    /// <summary>
    /// A colour as alpha, red, green and blue bytes; colours are equal when all four are.
    /// </summary>
    public struct RTColor
    {
        public static RTColor Black => new RTColor(255, 0, 0, 0);

        public static RTColor White => new RTColor(255, 255, 255, 255);

        public static RTColor Transparent => new RTColor(0, 255, 255, 255);

        public static RTColor DimGray => new RTColor(255, 105, 105, 105);

        public byte A { get; }

        public byte R { get; }

        public byte G { get; }

        public byte B { get; }

        [JsonConstructor]
        public RTColor(byte a, byte r, byte g, byte b)
        {
            A = a;
            R = r;
            G = g;
            B = b;
        }
    }
}
