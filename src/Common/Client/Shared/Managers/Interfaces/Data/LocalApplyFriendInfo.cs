using System;
using Alsaren.miviVel.Common.Client.Shared.Common.Enums;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data
{
    /// <summary>
    /// A request to be friends that this account received, kept locally under the apply id.
    /// </summary>
    public class LocalApplyFriendInfo : LocalDbModelBase
    {
        public string SenderId { get; set; }

        public string SenderName { get; set; }

        public byte[] SmallAvatar { get; set; }

        public string RequestMessage { get; set; }

        public DateTime CreateTime { get; set; }

        public ApplyStatus ApplyStatus { get; set; }
    }
}
