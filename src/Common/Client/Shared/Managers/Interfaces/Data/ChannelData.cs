/*
 * A channel with a fixed ID and download URL; the constructor leaves the upload URL null, and it
 * is set afterwards.
 */
namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data
{
    public class ChannelData
    {
        public string Id { get;}

        public string DownLoadUrl { get;}

        public string UpLoadUrl { get; set; }

        public ChannelData(string id, string downLoadUrl)
        {
            Id = id;
            DownLoadUrl = downLoadUrl;
        }

    }
}
