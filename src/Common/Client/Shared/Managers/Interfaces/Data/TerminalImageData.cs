using Alsaren.IUS.Common.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data
{
    /// <summary>
    /// A terminal's picture, kept as a file named after the terminal's Id.
    /// </summary>
    public class TerminalImageData : IStorage
    {
        public string Id { get; set; }

        public byte[] ImageDatas { get; set; }

        public string FilePath { get; set; }
    }
}
