// Stands in for System.DrawingCore.Imaging.EncoderParameter (System.DrawingCore package, not served here).
namespace System.DrawingCore.Imaging
{
    public sealed class EncoderParameter
    {
        public EncoderParameter(Encoder encoder, long[] value)
        {
            Encoder = encoder;
            Values = value;
        }

        internal Encoder Encoder { get; }

        internal long[] Values { get; }
    }
}
