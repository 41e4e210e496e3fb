using System;
using System.Collections.Generic;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Teaching
{
    /// <summary>
    /// An image a terminal sent to the teaching account, with its stored files.
    /// </summary>
    public class TeachingTerminalImageData
    {
        public string Id { get; }

        public string PreviewFileToken { get; }

        public List<ExamDataFileInfo> Files { get; } = new List<ExamDataFileInfo>();

        /// <summary>
        /// The preview's bytes once downloaded.
        /// </summary>
        public byte[] PreviewImage { get; set; }

        public TeachingTerminalImageData(string id, VidType dataType, string application, string previewFileToken, DateTime createTime, bool hasSubmited)
        {
            Id = id;
            PreviewFileToken = previewFileToken;
        }
    }
}
