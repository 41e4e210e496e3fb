namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Training
{
    /// <summary>
    /// A course poster kept locally under the id of its storage token.
    /// </summary>
    public class CourseImageData : LocalDbModelBase
    {
        public byte[] ImageDatas { get; set; }
    }
}
