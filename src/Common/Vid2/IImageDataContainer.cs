namespace Alsaren.miviVel.Common.Vid2
{
    /// <summary>
    /// Lets AlsarenImageUpdater replace an image's pixel bytes, which are read-only on the image.
    /// </summary>
    public interface IImageDataContainer
    {
        byte[] ImageData { get; set; }
    }
}
