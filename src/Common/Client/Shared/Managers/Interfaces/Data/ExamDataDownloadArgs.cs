using System;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data
{
    /// <summary>
    /// How far the download of an exam data's images is, in percent, with the patient's name as
    /// the account may see it.
    /// </summary>
    public class ExamDataDownloadArgs : EventArgs
    {
        public ExamData ExamData { get; }

        public ImageQuality ImageQuality { get; }

        public double Progress { get; }

        public string PatientName { get; }

        public ExamDataDownloadArgs(ExamData examData, ImageQuality imageQuality, double progress, string patientName)
        {
            ExamData = examData;
            ImageQuality = imageQuality;
            Progress = progress;
            PatientName = patientName;
        }
    }
}
