using System;
using System.Collections.Generic;
using Alsaren.miviVel.Protocol.Infrastructures;
using Alsaren.miviVel.Protocol.Messages.Client.Training;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Training
{
    /// <summary>
    /// A training course as this client shows it. State is the state shown to the viewer and
    /// RealState the server's own.
    /// </summary>
    public class LocalCourse : ILocalDbStorage
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public string Information { get; set; }

        public float Price { get; set; }

        public CourseState State { get; set; }

        public CourseState RealState { get; set; }

        public DateTime StarTime { get; set; }

        public int Duration { get; set; }

        public DateTime Deadline { get; set; }

        public ApplyState ApplyState { get; set; }

        public string TeacherId { get; set; }

        public TeacherInfo Teacher { get; set; }

        public TeacherState TeacherState { get; set; }

        public string ChatTableId { get; set; }

        /// <summary>
        /// The poster's storage token; a local file path until the poster is uploaded.
        /// </summary>
        public string Poster { get; set; }

        public IEnumerable<string> StudentIds { get; set; } = new List<string>();

        public bool HasStartInAdvance { get; set; }

        public LiveDataSourceType LiveDataSourceType { get; set; }

        public string TerminalId { get; set; }

        public DateTime CreateTime { get; set; }

        public ChannelInfo ScreenChannel { get; set; }

        public ChannelInfo CameraChannel { get; set; }

        public ChannelInfo TerminalChannel { get; set; }
    }
}
