/*
 * Holds the signed-in account's profile. FullName and DisplayName are worked out on every read, so
 * they follow later changes to the name fields.
 */
using System.Collections.Generic;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data
{
    /// <summary>
    /// The signed-in account's profile with its assigned terminals, organizations and features.
    /// </summary>
    public class AccountDetail
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public string NickName { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string AvatarImageToken { get; set; }

        public byte[] SmallAvatar { get; set; }

        public string Region { get; set; }

        public string Phone { get; set; }

        public string Email { get; set; }

        public UserTypes UserType { get; set; }

        public GenderType GenderType { get; set; }

        public string Hospital { get; set; }

        public string Department { get; set; }

        public UserPermissions UserPermission { get; set; }

        public RoleType RoleType { get; set; }

        /// <summary>
        /// Not initialized here, so this is null until something sets it. The same holds for
        /// Organizations and Features.
        /// </summary>
        public List<TerminalInfo> Terminals { get; set; }

        public List<OrganizationInfo> Organizations { get; set; }

        public List<Feature> Features { get; set; }

        /// <summary>
        /// Trimming drops the joining space when one part is missing. First "Ann" with last null
        /// gives "Ann", and both empty gives "".
        /// </summary>
        public string FullName => $"{FirstName} {LastName}".Trim();

        /// <summary>
        /// The nick name, else the full name, else the account name.
        /// </summary>
        public string DisplayName
        {
            get
            {
                // A nick made only of whitespace counts as absent and falls through to the names.
                if (!string.IsNullOrWhiteSpace(NickName))
                {
                    return NickName;
                }
                // With nick, first and last names all blank, Name is returned even if it is null.
                return string.IsNullOrWhiteSpace(FullName) ? Name : FullName;
            }
        }
    }
}
