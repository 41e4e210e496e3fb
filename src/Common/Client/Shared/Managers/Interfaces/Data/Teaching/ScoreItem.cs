using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Teaching
{
    /// <summary>
    /// One scoring item of an answer and whether it was judged qualified.
    /// </summary>
    public class ScoreItem
    {
        public string ItemId { get; set; }

        public string Name { get; set; }

        public QualifiedState IsQualified { get; set; }
    }
}
