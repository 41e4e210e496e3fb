/*
 * A course player that also records. The constructor makes sure a Recorder folder exists under the
 * account folder. Each start while live tells the player to record there, using the size limit and
 * FilenamePrefix.
 */
using System.IO;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Training
{
    /// <summary>
    /// 录播类，继承播放，记录主讲人录像
    /// </summary>
    public class RecordLive : CoursePlayLive
    {
        private readonly string _recordFolderPath;

        private readonly int _maxSize;

        public string FilenamePrefix { get; set; }

        public RecordLive()
        {
            // 1024 * 800 = 819200, passed unchanged as the size argument of SetRecordParameter.
            _maxSize = 1024 * 800;
            _recordFolderPath = Path.Combine(PlatformManager.AccountIdFolder, "Recorder");

            if (!Directory.Exists(_recordFolderPath))
                Directory.CreateDirectory(_recordFolderPath);
        }

        protected override void SetPlayerParameters()
        {
            // FilenamePrefix is read at each start, so it must be set before going live.
            if (IsLive)
                Player?.SetRecordParameter(_recordFolderPath, _maxSize, FilenamePrefix, true);
        }
    }
}
