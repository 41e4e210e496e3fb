/*
 * Stores a course teacher's profile in the local database through ILocalDbStorage. The profile
 * keeps separate name fields, a nickname, an introduction and a small avatar as raw bytes, and all
 * of these properties are settable.
 */
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Training
{
    /// <summary>
    /// The teacher of a course.
    /// </summary>
    public class TeacherInfo : ILocalDbStorage
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public string NickName { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public byte[] SmallAvatar { get; set; }

        public string Introduction { get; set; }
    }
}
