using System.Linq;
using Alsaren.miviVel.Common.Client.Shared.Common.Utilities;
using Newtonsoft.Json;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data
{
    /// <summary>
    /// A member of a chat table (a group), kept locally. Two members are equal when all their
    /// fields are, so a changed member list can be told by comparing lists.
    /// </summary>
    public class LocalTableMember : LocalDbModelBase
    {
        public string TableId { get; set; }

        public string MemberId { get; set; }

        public string MemberName { get; set; }

        public byte[] SmallAvatar { get; set; }

        public bool IsRemoved { get; set; }

        /// <summary>
        /// The member's avatar, else the default one.
        /// </summary>
        [JsonIgnore]
        public byte[] DisplaySmallAvatar => SmallAvatar != null && SmallAvatar.Length > 0 ? SmallAvatar : LoadImageHelper.LoadDefaultUserAvatar();

        public override bool Equals(object obj)
        {
            var other = obj as LocalTableMember;
            if (other == null)
            {
                return false;
            }
            var sameAvatar = other.SmallAvatar == SmallAvatar
                             || (other.SmallAvatar != null && SmallAvatar != null && other.SmallAvatar.SequenceEqual(SmallAvatar));
            return other.Id == Id && other.TableId == TableId && other.MemberId == MemberId
                   && other.MemberName == MemberName && other.IsRemoved == IsRemoved && sameAvatar;
        }

        public override int GetHashCode()
        {
            return $"{TableId}|{MemberId}".GetHashCode();
        }
    }
}
