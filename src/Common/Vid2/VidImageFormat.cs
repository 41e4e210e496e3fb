namespace Alsaren.miviVel.Common.Vid2
{
    /// <summary>
    /// The encoding of the frames' pixel bytes, stored as an int in the VID header.
    /// </summary>
    public enum VidImageFormat
    {
        Jpeg
    }
}
