/*
 * Stores a course video's metadata in the local database through ILocalDbStorage. Every property
 * is settable, so a record can be filled field by field. Importance and Permissions use protocol
 * types, and the creation and update times are kept side by side.
 */
using System;
using Alsaren.miviVel.Protocol.Infrastructures;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Training
{
    /// <summary>
    /// A recorded course video uploaded by the account.
    /// </summary>
    public class LocalVideo : ILocalDbStorage
    {
        public string Id { get; set; }

        public string Title { get; set; }

        public string PosterToken { get; set; }

        public int Duration { get; set; }

        public int Size { get; set; }

        public string Description { get; set; }

        public string Url { get; set; }

        public VideoImportance Importance { get; set; }

        public string CreatorId { get; set; }

        public VideoPermissions Permissions { get; set; }

        public DateTime CreateTime { get; set; }

        public DateTime UpdateTime { get; set; }
    }
}
