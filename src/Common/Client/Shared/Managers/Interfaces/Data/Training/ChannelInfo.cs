using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Training
{
    /// <summary>
    /// One live channel of a course and its push and pull URLs.
    /// </summary>
    public class ChannelInfo
    {
        public string PushUrl { get; }

        public string PullUrl { get; }

        public bool IsActive { get; set; }

        public ChannelInfo(string id, string upLoadUrl, string downLoadUrl, ChannelDescription description, bool isActive)
        {
            PushUrl = upLoadUrl;
            PullUrl = downLoadUrl;
            IsActive = isActive;
        }
    }
}
