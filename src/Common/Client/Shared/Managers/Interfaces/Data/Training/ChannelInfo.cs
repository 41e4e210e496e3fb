using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Training
{
    /// <summary>
    /// One live channel of a course (screen, camera or terminal) and its push and pull URLs.
    /// </summary>
    public class ChannelInfo
    {
        public string Id { get; }

        public string PushUrl { get; }

        public string PullUrl { get; }

        public ChannelDescription Description { get; }

        public bool IsActive { get; set; }

        public ChannelInfo(string id, string upLoadUrl, string downLoadUrl, ChannelDescription description, bool isActive)
        {
            Id = id;
            PushUrl = upLoadUrl;
            PullUrl = downLoadUrl;
            Description = description;
            IsActive = isActive;
        }
    }
}
