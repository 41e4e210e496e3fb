namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Training
{
    /// <summary>
    /// A video poster kept locally under the id of its storage token.
    /// </summary>
    public class VideoPostorData : LocalDbModelBase
    {
        public byte[] ImageDatas { get; set; }
    }
}
