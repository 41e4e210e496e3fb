namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Training
{
    /// <summary>
    /// One changed detail of a video and its new value.
    /// </summary>
    public class VideoDetailItem
    {
        private readonly object _value;

        public VideoDetailItemType VideoDetailItemType { get; }

        public VideoDetailItem(VideoDetailItemType videoDetailItemType, object value)
        {
            VideoDetailItemType = videoDetailItemType;
            _value = value;
        }

        public T GetValue<T>()
        {
            return (T)_value;
        }
    }
}
