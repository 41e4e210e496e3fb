/*
 * An immutable description of a live source. It holds the source type, an id and a display name,
 * all set once by the constructor with no checks.
 */
using Alsaren.miviVel.Protocol.Messages.Client.Training;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Training
{
    public class LiveDataSourceInfo
    {
        public LiveDataSourceType LiveDataSourceType { get; }

        public string Id { get; }

        public string Name { get; }

        public LiveDataSourceInfo(LiveDataSourceType liveDataSourceType, string id, string name)
        {
            LiveDataSourceType = liveDataSourceType;
            Id = id;
            Name = name;
        }
    }
}
