using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Carotid;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data
{
    /// <summary>
    /// One image (or cine) of an exam record with its files and comments. Index is the display
    /// position the caller gave it.
    /// </summary>
    public class ExamData : ILocalDbStorage
    {
        public string Id { get; set; }

        public string ExamRecordId { get; set; }

        public int Index { get; set; }

        public VidType DataType { get; set; }

        public string Application { get; set; }

        public string PreviewFileTokenString { get; set; }

        [JsonIgnore]
        public FileToken PreviewFileToken => new FileToken(PreviewFileTokenString);

        private byte[] _previewImageBytes;
        private DownloadState _downloadState;

        public event EventHandler PreviewImageChanged;

        public event EventHandler DownloadStateChanged;

        /// <summary>
        /// The preview image, once loaded; setting it raises PreviewImageChanged.
        /// </summary>
        public byte[] PreviewImageBytes
        {
            get { return _previewImageBytes; }
            set
            {
                _previewImageBytes = value;
                PreviewImageChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Raises DownloadStateChanged when it changes.
        /// </summary>
        public DownloadState DownloadState
        {
            get { return _downloadState; }
            set
            {
                if (_downloadState != value)
                {
                    _downloadState = value;
                    DownloadStateChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// False for images of other makers' terminals, which a display plugin shows.
        /// </summary>
        [JsonIgnore]
        public bool IsAlsarenImage => DataType != VidType.ThirdVidSingle && DataType != VidType.ThirdVidMovie;

        public bool IsMovie => DataType == VidType.AlsarenVidMovie || DataType == VidType.ThirdVidMovie;

        public PatientInfo PatientInfo { get; set; }

        public DateTime CreateTime { get; set; }

        public CarotidInfo CarotidInfo { get; set; }

        public List<ExamDataFileInfo> Files { get; } = new List<ExamDataFileInfo>();

        public List<ExamDataComment> Comments { get; } = new List<ExamDataComment>();
    }
}
