using Alsaren.IUS.Common.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Report
{
    /// <summary>
    /// The first frame of an exam data's image, kept for reports under its exam record. Read back
    /// with the key "recordId|dataId", which becomes the Id.
    /// </summary>
    public class RemoteImage : IStorage
    {
        public string Id { get; set; }

        public string TerminalRecordId { get; set; }

        public string TerminalDataId { get; set; }

        public byte[] ImageBytes { get; set; }
    }
}
