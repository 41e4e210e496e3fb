/*
 * Success reply for an account detail query, carrying identity, contact, avatar and profile values
 * plus three lists: organizations, terminals and applications. The large constructor stores each
 * value in a property and also adds it as an element, mixing keys from RemedicalTags,
 * AddressBookTags and AccountTags. The Message constructor reads the same keys back and casts the
 * integers to enums. Both sides must keep tag and element type in step, since a value written as
 * an IntegerElement is read back with GetElement<IntegerElement>. Convert is the tag-checked entry
 * point, though the Message constructor is public too.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Alsaren.IUS.Common.IO;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Infrastructures;
using Alsaren.miviVel.Protocol.Messages.Client.Live;
using Alsaren.miviVel.Protocol.Messages.Common;

namespace Alsaren.miviVel.Protocol.Messages.Client.Account
{
    /// <summary>
    /// 获取用户详细信息成功
    /// </summary>
    internal class GetAccountDetailInfoSuccess : DictionaryMessage
    {
        /// <summary>
        /// 账户详情Id
        /// </summary>
        public string Id { get; }

        public string Name { get; }
        public string Password { get; }
        public string NickName { get; }
        public string LastName { get; }
        public string FirstName { get; }
        public UserTypes UserType { get; }
        public UserPermissions UserPermission { get; }
        public string Avatar { get; }
        public Byte[] SmallAvatar { get; }
        public string Phone { get; }
        public string Email { get; }
        /// <summary>
        /// Unlike the other properties, these four have setters; a value set after construction
        /// changes only the property, because the elements were created from the constructor
        /// arguments.
        /// </summary>
        public GenderType GenderType { get; set; }
        public string Region { get; set; }
        public string Hospital { get; set; }
        public string Department { get; set; }

        public IEnumerable<OrganBaseInfoMessage> AssignedOrganizations { get; }
        public IEnumerable<TerminalInfoMessage> AssignedTerminals { get; }
        public IEnumerable<ApplicationInfoMessage> AssignedFeatures { get; }

        public GetAccountDetailInfoSuccess(string id,
            string account,
            string password,
            string nickName,
            string lastName,
            string firstName,
            UserTypes userType,
            UserPermissions userPermission,
            string phone,
            string email,
            Byte[] smallAvatar,
            string avatar,
            GenderType genderType,
            string region,
            string hospital,
            string department,
            IEnumerable<OrganBaseInfoMessage> organizationInfoMessages,
            IEnumerable<TerminalInfoMessage> terminalInfoMessages,
            IEnumerable<ApplicationInfoMessage> featureInfoMessages) : base(AccountTags.GetAccountDetailInfoSuccess)
        {
            Id = id;
            AddMessage(RemedicalTags.ID, new StringElement(id));

            Name = account;
            Password = password;
            NickName = nickName;
            LastName = lastName;
            FirstName = firstName;
            UserType = userType;
            UserPermission = userPermission;
            Phone = phone;
            Email = email;
            // A null small avatar becomes an empty array, so the BufferElement below always wraps
            // a byte array and SmallAvatar is never null on this side.
            SmallAvatar = smallAvatar ?? new byte[0];
            Avatar = avatar;

            Region = region;
            GenderType = genderType;
            Hospital = hospital;
            Department = department;

            AddMessage(RemedicalTags.Name, new StringElement(account));
            AddMessage(RemedicalTags.Password, new StringElement(password));
            AddMessage(RemedicalTags.NickName, new StringElement(nickName));
            AddMessage(RemedicalTags.LastName, new StringElement(lastName));
            AddMessage(RemedicalTags.FirstName, new StringElement(firstName));
            // Enums travel as their int values: userType is written as (int)userType, and the
            // parsing constructor casts the integer straight back, so enum numbering must match on
            // both ends.
            AddMessage(RemedicalTags.UserType, new IntegerElement((int)userType));
            AddMessage(RemedicalTags.UserPermission, new IntegerElement((int)userPermission));

            AddMessage(AddressBookTags.UserPhone, new StringElement(phone));
            AddMessage(AddressBookTags.UserEmail, new StringElement(email));
            // Built from the SmallAvatar property rather than the parameter, so the null case
            // above is covered.
            AddMessage(AddressBookTags.SmallHeadImage, new BufferElement(new ByteBuffer(SmallAvatar)));
            AddMessage(AddressBookTags.HeadImage, new StringElement(avatar));

            AddMessage(AddressBookTags.Region, new StringElement(Region));
            AddMessage(AddressBookTags.GenderType, new IntegerElement((int)GenderType));
            AddMessage(AddressBookTags.Hospital, new StringElement(Hospital));
            AddMessage(AddressBookTags.Department, new StringElement(Department));
            // Null collections are replaced by empty lists, so each of the three ListElements is
            // always added, possibly with no entries.
            organizationInfoMessages = organizationInfoMessages ?? new List<OrganBaseInfoMessage>();
            // Materializing once lets the same list feed both the element and
            // AssignedOrganizations, so a lazy sequence is not enumerated separately for these two
            // uses.
            var orgMessages = organizationInfoMessages.ToList();
            var orgElement = new ListElement();

            foreach (var orgMessage in orgMessages)
            {
                orgElement.AddMessage(orgMessage);
            }

            AssignedOrganizations = orgMessages;
            AddMessage(RemedicalTags.Organizations, orgElement);

            // Same null-to-empty and single-materialization steps as for organizations, applied to
            // terminals.
            terminalInfoMessages = terminalInfoMessages ?? new List<TerminalInfoMessage>();

            var teminList = terminalInfoMessages.ToList();
            var terminElement = new ListElement();

            foreach (var terminMessage in teminList)
            {
                terminElement.AddMessage(terminMessage);
            }

            AssignedTerminals = teminList;
            AddMessage(RemedicalTags.Terminals, terminElement);

            featureInfoMessages = featureInfoMessages ?? new List<ApplicationInfoMessage>();

            // Same null-to-empty step as above; featureList becomes AssignedFeatures.
            var featureList = featureInfoMessages.ToList();

            var featureElement = new ListElement();

            foreach (var featureMessage in featureInfoMessages)
            {
                featureElement.AddMessage(featureMessage);
            }

            AssignedFeatures = featureList;
            AddMessage(AccountTags.ApplicationInfoMessages, featureElement);
        }

        /// <summary>
        /// Reads every field back by the same tag and element type used when writing; the small
        /// avatar comes out as the bytes of the stored buffer.
        /// </summary>
        public GetAccountDetailInfoSuccess(Message message):base(message)
        {
            Id = GetElement<StringElement>(RemedicalTags.ID).Value;

            Name = GetElement<StringElement>(RemedicalTags.Name).Value;
            Password = GetElement<StringElement>(RemedicalTags.Password).Value;
            NickName = GetElement<StringElement>(RemedicalTags.NickName).Value;
            LastName = GetElement<StringElement>(RemedicalTags.LastName).Value;
            FirstName = GetElement<StringElement>(RemedicalTags.FirstName).Value;
            // Enum casts are unchecked, so an integer with no matching UserTypes member still
            // becomes a UserTypes value.
            UserType = (UserTypes)GetElement<IntegerElement>(RemedicalTags.UserType).Value;
            UserPermission = (UserPermissions)GetElement<IntegerElement>(RemedicalTags.UserPermission).Value;

            Phone = GetElement<StringElement>(AddressBookTags.UserPhone).Value;
            Email = GetElement<StringElement>(AddressBookTags.UserEmail).Value;
            SmallAvatar = GetElement<BufferElement>(AddressBookTags.SmallHeadImage).Value.GetBytes();
            Avatar = GetElement<StringElement>(AddressBookTags.HeadImage).Value;


            GenderType =(GenderType)GetElement<IntegerElement>(AddressBookTags.GenderType).Value;
            Region = GetElement<StringElement>(AddressBookTags.Region).Value;
            Hospital = GetElement<StringElement>(AddressBookTags.Hospital).Value;
            Department = GetElement<StringElement>(AddressBookTags.Department).Value;


            // Each list entry is turned into its message type by that type's Convert and copied
            // into an array. No filter is applied here, unlike
            // FindUserExtentionInfoResult.ApplicationMessages, so whatever Convert returns for an
            // entry is kept as is.
            AssignedTerminals = GetElement<ListElement>(RemedicalTags.Terminals).Value
                .Select(TerminalInfoMessage.Convert)
                .ToArray();

            AssignedOrganizations = GetElement<ListElement>(RemedicalTags.Organizations).Value
                .Select(OrganBaseInfoMessage.Convert)
                .ToArray();

            AssignedFeatures = GetElement<ListElement>(AccountTags.ApplicationInfoMessages).Value
                .Select(ApplicationInfoMessage.Convert)
                .ToArray();
        }

        /// <summary>
        /// Returns null for any other tag, so callers must check the result before using it.
        /// </summary>
        public static GetAccountDetailInfoSuccess Convert(Message message)
        {
            if (message.Tag == AccountTags.GetAccountDetailInfoSuccess)
            {
                return new GetAccountDetailInfoSuccess(message);
            }

            return null;
        }
    }
}
