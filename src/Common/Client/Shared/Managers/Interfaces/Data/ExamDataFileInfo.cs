using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data
{
    /// <summary>
    /// One stored file of an exam image in one quality.
    /// </summary>
    public class ExamDataFileInfo
    {
        public string Id { get; set; }

        public string FileTokenString { get; set; }

        public FileToken FileToken => new FileToken(FileTokenString);

        public ImageQuality ImageQuality { get; set; }
    }
}
