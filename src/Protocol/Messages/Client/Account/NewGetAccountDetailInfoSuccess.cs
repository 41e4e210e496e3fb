/*
 * Holds the full detail of one account: identity, credentials, names, type, permission, contact
 * and profile fields, avatars, and the organizations, terminals and features assigned to it. The
 * value constructor sets each property, writes it as an element under a RemedicalTags,
 * AddressBookTags or AccountTags key, and packs the three collections into ListElements. The
 * private decoding constructor, used only by Convert, reads every key back. It decodes each nested
 * list through its item type's Convert.
 */
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Infrastructures;
using Alsaren.miviVel.Protocol.Messages.Client.Live;
using Alsaren.miviVel.Protocol.Messages.Common;

namespace Alsaren.miviVel.Protocol.Messages.Client.Account
{
    internal class NewGetAccountDetailInfoSuccess : DictionaryMessage
    {
        public string Id { get; }

        public string Name { get; }

        public string Password { get; }

        public string NickName { get; }

        public string LastName { get; }

        public string FirstName { get; }

        public UserTypes UserType { get; }
        
        public UserPermissions UserPermission { get; }

        public string Avatar { get; }

        public byte[] SmallAvatar { get; }

        public string Phone { get; }

        public string Email { get; }

        /// <summary>
        /// GenderType, Region, Hospital, Department and RoleType have setters, but their elements
        /// are written once in the constructor. Setting one of them later changes only the
        /// property, not what the message carries.
        /// </summary>
        public GenderType GenderType { get; set; }

        public string Region { get; set; }

        public string Hospital { get; set; }

        public string Department { get; set; }

        public RoleType RoleType { get; set; }

        public IEnumerable<OrganBaseInfoMessage> AssignedOrganizations { get; }

        public IEnumerable<TerminalInfoMessage> AssignedTerminals { get; }

        public IEnumerable<ApplicationInfoMessage> AssignedFeatures { get; }

        /// <summary>
        /// The account argument becomes Name and is written under RemedicalTags.Name. Null
        /// collections are replaced by empty lists and a null smallAvatar by an empty array, so
        /// each list and buffer element is added in every case.
        /// </summary>
        public NewGetAccountDetailInfoSuccess(
            string id,
            string account, 
            string password,
            string nickName,
            string lastName,
            string firstName, 
            UserTypes userType,
            UserPermissions userPermission,
            string phone,
            string email,
            byte[] smallAvatar, string avatar,
            GenderType genderType,
            string region,
            string hospital,
            string department, RoleType roleType,
            IEnumerable<OrganBaseInfoMessage> organizationInfoMessages,
            IEnumerable<TerminalInfoMessage> terminalInfoMessages,
            IEnumerable<ApplicationInfoMessage> featureInfoMessages) : base(AccountTags.NewGetAccountDetailInfoSuccess)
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
            // Replacing null with an empty array gives the ByteBuffer below an array to wrap, so a
            // missing avatar travels as a zero-length buffer.
            SmallAvatar = smallAvatar ?? new byte[0];
            Avatar = avatar;
            Region = region;
            GenderType = genderType;
            Hospital = hospital;
            Department = department;
            RoleType = roleType;
            AddMessage(RemedicalTags.Name, new StringElement(account));
            AddMessage(RemedicalTags.Password, new StringElement(password));
            AddMessage(RemedicalTags.NickName, new StringElement(nickName));
            AddMessage(RemedicalTags.LastName, new StringElement(lastName));
            AddMessage(RemedicalTags.FirstName, new StringElement(firstName));
            // Enums travel as their integer values. For example, a UserType whose underlying value
            // is 2 is written as IntegerElement 2 and cast back by the decoder.
            AddMessage(RemedicalTags.UserType, new IntegerElement((int)userType));
            AddMessage(RemedicalTags.UserPermission, new IntegerElement((int) userPermission));
            AddMessage(AddressBookTags.UserPhone, new StringElement(phone));
            AddMessage(AddressBookTags.UserEmail, new StringElement(email));
            // The buffer is built from the SmallAvatar property rather than the argument, so it
            // receives the array with null already replaced.
            AddMessage(AddressBookTags.SmallHeadImage, new BufferElement(new Alsaren.IUS.Common.IO.ByteBuffer(SmallAvatar)));
            AddMessage(AddressBookTags.HeadImage, new StringElement(avatar));
            AddMessage(AddressBookTags.Region, new StringElement(Region));
            AddMessage(AddressBookTags.GenderType, new IntegerElement((int)GenderType));
            AddMessage(AddressBookTags.Hospital, new StringElement(Hospital));
            AddMessage(AddressBookTags.Department, new StringElement(Department));
            AddMessage(AddressBookTags.RoleType, new IntegerElement((int)roleType));

            // A null collection becomes an empty list, which is written as an empty ListElement.
            if(organizationInfoMessages == null)
            {
                organizationInfoMessages = new List<OrganBaseInfoMessage>();
            }
            // ToList enumerates the argument once, so the items added to the ListElement and those
            // kept in AssignedOrganizations are the same objects, even when the argument is a lazy
            // query.
            var os = organizationInfoMessages.ToList();
            var organizationInfoListElement = new ListElement();
            foreach(var organizationInfoMessage in os)
            {
                organizationInfoListElement.AddMessage(organizationInfoMessage);
            }
            AssignedOrganizations = os;
            AddMessage(RemedicalTags.Organizations, organizationInfoListElement);

            if(terminalInfoMessages == null)
            {
                terminalInfoMessages = new List<TerminalInfoMessage>();
            }
            var ts = terminalInfoMessages.ToList();
            var terminalInfoMessageListElement = new ListElement();
            foreach(var terminalInfoMessage in ts)
            {
                terminalInfoMessageListElement.AddMessage(terminalInfoMessage);
            }
            AssignedTerminals = ts;
            AddMessage(RemedicalTags.Terminals, terminalInfoMessageListElement);

            if(featureInfoMessages == null)
			{
                featureInfoMessages = new List<ApplicationInfoMessage>();
            }
            var fts = featureInfoMessages.ToList();
            var featureListElement = new ListElement();
            foreach (var feature in featureInfoMessages)
            {
                featureListElement.AddMessage(feature);
            }
            AssignedFeatures = fts;
            // Features use the AccountTags.ApplicationInfoMessages key, while organizations and
            // terminals use RemedicalTags keys. The decoder reads each list back under those same
            // keys.
            AddMessage(AccountTags.ApplicationInfoMessages, featureListElement);
        }

        private NewGetAccountDetailInfoSuccess(Message message) : base(message)
        {
            // Every field is fetched by its tag through GetElement, so the decoder must use the
            // tag family the constructor wrote it under. For example, Phone is read from
            // AddressBookTags.UserPhone, not from an AccountTags key.
            Id = GetElement<StringElement>(RemedicalTags.ID).Value;
            Name = GetElement<StringElement>(RemedicalTags.Name).Value;
            Password = GetElement<StringElement>(RemedicalTags.Password).Value;
            NickName = GetElement<StringElement>(RemedicalTags.NickName).Value;
            LastName = GetElement<StringElement>(RemedicalTags.LastName).Value;
            FirstName = GetElement<StringElement>(RemedicalTags.FirstName).Value;
            // Integer values are cast to the enums without a range check, so an unknown number
            // becomes an undefined enum value instead of failing.
            UserType = (UserTypes)GetElement<IntegerElement>(RemedicalTags.UserType).Value;
            UserPermission = (UserPermissions)GetElement<IntegerElement>(RemedicalTags.UserPermission).Value;
            Phone = GetElement<StringElement>(AddressBookTags.UserPhone).Value;
            Email = GetElement<StringElement>(AddressBookTags.UserEmail).Value;
            SmallAvatar = GetElement<BufferElement>(AddressBookTags.SmallHeadImage).Value.GetBytes();
            Avatar = GetElement<StringElement>(AddressBookTags.HeadImage).Value;
            GenderType = (GenderType)GetElement<IntegerElement>(AddressBookTags.GenderType).Value;
            Region = GetElement<StringElement>(AddressBookTags.Region).Value;
            Hospital = GetElement<StringElement>(AddressBookTags.Hospital).Value;
            Department = GetElement<StringElement>(AddressBookTags.Department).Value;
            // Each nested list is mapped item by item through its item type's Convert and kept as
            // an array. For features, ApplicationInfoMessage.Convert yields null on a tag
            // mismatch.
            AssignedTerminals = GetElement<ListElement>(RemedicalTags.Terminals).Value.Select(TerminalInfoMessage.Convert).ToArray();
            AssignedOrganizations = GetElement<ListElement>(RemedicalTags.Organizations).Value.Select(OrganBaseInfoMessage.Convert).ToArray();
            AssignedFeatures = GetElement<ListElement>(AccountTags.ApplicationInfoMessages).Value.Select(ApplicationInfoMessage.Convert).ToArray();
            RoleType = (RoleType)GetElement<IntegerElement>(AddressBookTags.RoleType).Value;
        }

        public static NewGetAccountDetailInfoSuccess Convert(Message message)
        {
            if (message.Tag == AccountTags.NewGetAccountDetailInfoSuccess)
            {
                return new NewGetAccountDetailInfoSuccess(message);
            }
            return null;
        }
    }
}
