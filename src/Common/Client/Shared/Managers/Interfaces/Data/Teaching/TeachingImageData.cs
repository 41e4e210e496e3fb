namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Teaching
{
    /// <summary>
    /// A student's terminal image, kept locally under its storage token id. Path is the file the
    /// local store wrote the image to.
    /// </summary>
    public class TeachingImageData : LocalDbModelBase
    {
        public byte[] ImageDatas { get; set; }

        public string Path { get; set; }
    }
}
