// Stands in for System.DrawingCore.Imaging.EncoderParameters (System.DrawingCore package, not served here).
namespace System.DrawingCore.Imaging
{
    public sealed class EncoderParameters
    {
        /// <summary>
        /// Holds room for one parameter, as the real default constructor does.
        /// </summary>
        public EncoderParameters()
        {
            Param = new EncoderParameter[1];
        }

        public EncoderParameter[] Param { get; set; }
    }
}
