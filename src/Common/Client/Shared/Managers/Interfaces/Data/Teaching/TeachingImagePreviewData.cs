namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Teaching
{
    /// <summary>
    /// The preview of a student's terminal image, kept locally under its storage token id.
    /// </summary>
    public class TeachingImagePreviewData : LocalDbModelBase
    {
        public byte[] ImageDatas { get; set; }
    }
}
