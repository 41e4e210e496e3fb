// Stands in for System.DrawingCore.Imaging.Encoder (System.DrawingCore package, not served here): the
// name of a setting handed to an image encoder.
namespace System.DrawingCore.Imaging
{
    public sealed class Encoder
    {
        private static readonly Encoder _quality = new Encoder();

        public static Encoder Quality
        {
            get { return _quality; }
        }
    }
}
