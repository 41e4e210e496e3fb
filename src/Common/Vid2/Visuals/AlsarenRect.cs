namespace Alsaren.miviVel.Common.Vid2.Visuals
{
    /// <summary>
    /// A rectangle given by its top-left and bottom-right corners.
    /// </summary>
    public class AlsarenRect
    {
        public AlsarenRect(AlsarenPoint topLeft, AlsarenPoint bottomRight)
        {
            Left = topLeft.X;
            Top = topLeft.Y;
            Right = bottomRight.X;
            Bottom = bottomRight.Y;
        }

        public double Left { get; }

        public double Top { get; }

        public double Right { get; }

        public double Bottom { get; }
    }
}
