/*
 * Defines four address-book fragments, one for a user and one for a group, each in a short form
 * and in a form that also carries first and last names. Each fragment passes its tag, id and name
 * to AddressBaseMessagee and adds its own fields as tagged elements. The Message constructor reads
 * the same tags back into read-only properties. Convert builds a fragment only when the message
 * tag matches, and returns null otherwise. A null head image is stored as an empty byte array, so
 * the image buffer element is always written.
 */
using System.Text;

using Alsaren.miviVel.Protocol.Messages.Client.Account;
using Alsaren.IUS.Common.IO;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.AddressBook
{
    /// <summary>
    ///     用户地址片段
    /// </summary>
    internal class UserAddressMessage : AddressBaseMessagee
    {
        public byte[] SmallHeadImage { get; }
        public string NickName { get; }
        public string RemarkName { get; }
        public string Hospital { get; }
        public string Phone { get; }
        public string Region { get; }

        /// <summary>
        /// The optional contact fields default to empty strings rather than null. A caller that
        /// omits them still writes all six own elements, and the parsing constructor reads every
        /// one of those tags.
        /// </summary>
        public UserAddressMessage(string id, string name, byte[] smallHeadImage, string nickName, string remarkName = "", string hospital = "", string phone = "", string region = "") : base(AddressBookTags.UserAddress, id, name)
        {
            NickName = nickName;
            RemarkName = remarkName;
            // The null check happens before the array is wrapped in a ByteBuffer, so
            // SmallHeadImage is never null on the building side.
            SmallHeadImage = smallHeadImage ?? new byte[0];
            Hospital = hospital;
            Phone = phone;
            Region = region;
            // The tags written here must match the ones read in the Message constructor below.
            // AddressBookTags.UserPhone is the tag for Phone in both places.
            AddMessage(AddressBookTags.SmallHeadImage, new BufferElement(new ByteBuffer(SmallHeadImage)));
            AddMessage(AddressBookTags.NickName, new StringElement(NickName));
            AddMessage(AddressBookTags.RemarkName, new StringElement(RemarkName));
            AddMessage(AddressBookTags.Hospital, new StringElement(Hospital));
            AddMessage(AddressBookTags.UserPhone, new StringElement(Phone));
            AddMessage(AddressBookTags.Region, new StringElement(Region));
        }

        /// <summary>
        /// Rebuilds a fragment from a received message. The message goes to the base, and each own
        /// field is fetched by the same tag the building constructor used.
        /// </summary>
        private UserAddressMessage(Message message) : base(message)
        {
            SmallHeadImage = this.GetElement<BufferElement>(AddressBookTags.SmallHeadImage).Value.GetBytes();
            NickName = this.GetElement<StringElement>(AddressBookTags.NickName).Value;
            RemarkName = this.GetElement<StringElement>(AddressBookTags.RemarkName).Value;
            Hospital = this.GetElement<StringElement>(AddressBookTags.Hospital).Value;
            Phone = this.GetElement<StringElement>(AddressBookTags.UserPhone).Value;
            Region = this.GetElement<StringElement>(AddressBookTags.Region).Value;
        }

        /// <summary>
        /// Returns null instead of throwing for another tag, so a caller can test a message against
        /// this type without catching an exception.
        /// </summary>
        public static UserAddressMessage Convert(Message message)
        {
            return message.Tag == AddressBookTags.UserAddress ? new UserAddressMessage(message) : null;
        }
    }

    /// <summary>
    ///     用户地址完整片段
    /// </summary>
    internal class UserAddressWithFullNameMessage : AddressBaseMessagee
    {
        public string FirstName { get; }
        public string LastName { get; }
        public byte[] SmallHeadImage { get; }
        public string NickName { get; }
        public string RemarkName { get; }
        public string Hospital { get; }
        public string Phone { get; }
        public string Region { get; }

        /// <summary>
        /// Works like UserAddressMessage but uses its own tag and writes UserFirstName and
        /// UserLastName before the other fields. First and last name have no defaults and are
        /// passed to StringElement as given, without the null substitution applied to the image.
        /// </summary>
        public UserAddressWithFullNameMessage(string id, string name, byte[] smallHeadImage, string nickName, string firstName, string lastName, string remarkName = "", string hospital = "", string phone = "", string region = "") : base(AddressBookTags.UserAddressWithFullNameMessage, id, name)
        {
            FirstName = firstName;
            LastName = lastName;
            NickName = nickName;
            RemarkName = remarkName;
            SmallHeadImage = smallHeadImage ?? new byte[0];
            Hospital = hospital;
            Phone = phone;
            Region = region;
            AddMessage(AddressBookTags.UserFirstName, new StringElement(FirstName));
            AddMessage(AddressBookTags.UserLastName, new StringElement(LastName));
            AddMessage(AddressBookTags.SmallHeadImage, new BufferElement(new ByteBuffer(SmallHeadImage)));
            AddMessage(AddressBookTags.NickName, new StringElement(NickName));
            AddMessage(AddressBookTags.RemarkName, new StringElement(RemarkName));
            AddMessage(AddressBookTags.Hospital, new StringElement(Hospital));
            AddMessage(AddressBookTags.UserPhone, new StringElement(Phone));
            AddMessage(AddressBookTags.Region, new StringElement(Region));
        }

        /// <summary>
        /// This constructor is protected, unlike the private parsing constructor of
        /// UserAddressMessage, so a derived class can reuse this parsing.
        /// </summary>
        protected UserAddressWithFullNameMessage(Message message) : base(message)
        {
            FirstName = this.GetElement<StringElement>(AddressBookTags.UserFirstName).Value;
            LastName = this.GetElement<StringElement>(AddressBookTags.UserLastName).Value;
            SmallHeadImage = this.GetElement<BufferElement>(AddressBookTags.SmallHeadImage).Value.GetBytes();
            NickName = this.GetElement<StringElement>(AddressBookTags.NickName).Value;
            RemarkName = this.GetElement<StringElement>(AddressBookTags.RemarkName).Value;
            Hospital = this.GetElement<StringElement>(AddressBookTags.Hospital).Value;
            Phone = this.GetElement<StringElement>(AddressBookTags.UserPhone).Value;
            Region = this.GetElement<StringElement>(AddressBookTags.Region).Value;
        }

        public static UserAddressWithFullNameMessage Convert(Message message)
        {
            return message.Tag == AddressBookTags.UserAddressWithFullNameMessage ? new UserAddressWithFullNameMessage(message) : null;
        }
    }

    /// <summary>
    ///     群片段
    /// </summary>
    internal class GroupMasterMessage : AddressBaseMessagee
    {
        public byte[] SmallHeadImage { get; }
        public string NickName { get; }

        /// <summary>
        /// Adds only the image and nickname on top of the base id and name. The nickname is passed
        /// to StringElement as given, while a null image becomes an empty array.
        /// </summary>
        public GroupMasterMessage(string id, string name, byte[] smallHeadImage, string nickName) : base(AddressBookTags.GroupMaster, id, name)
        {
            NickName = nickName;
            SmallHeadImage = smallHeadImage ?? new byte[0];
            AddMessage(AddressBookTags.SmallHeadImage, new BufferElement(new ByteBuffer(SmallHeadImage)));
            AddMessage(AddressBookTags.NickName, new StringElement(NickName));
        }

        private GroupMasterMessage(Message message) : base(message)
        {
            SmallHeadImage = this.GetElement<BufferElement>(AddressBookTags.SmallHeadImage).Value.GetBytes();
            NickName = this.GetElement<StringElement>(AddressBookTags.NickName).Value;
        }

        public static GroupMasterMessage Convert(Message message)
        {
            return message.Tag == AddressBookTags.GroupMaster ? new GroupMasterMessage(message) : null;
        }
    }


    /// <summary>
    ///     群完整片段
    /// </summary>
    internal class GroupMasterWithFullNameMessage : AddressBaseMessagee
    {
        public byte[] SmallHeadImage { get; }
        public string NickName { get; }
        public string FirstName { get; }
        public string LastName { get; }

        /// <summary>
        /// The group's first and last names are written under UserFirstName and UserLastName, so
        /// user and group fragments use the same keys for names.
        /// </summary>
        public GroupMasterWithFullNameMessage(string id, string name, byte[] smallHeadImage, string nickName, string firstName, string lastName) : base(AddressBookTags.GroupMasterWithFullNameMessage, id, name)
        {
            NickName = nickName;
            SmallHeadImage = smallHeadImage ?? new byte[0];
            FirstName = firstName;
            LastName = lastName;
            AddMessage(AddressBookTags.SmallHeadImage, new BufferElement(new ByteBuffer(SmallHeadImage)));
            AddMessage(AddressBookTags.NickName, new StringElement(NickName));
            AddMessage(AddressBookTags.UserFirstName, new StringElement(FirstName));
            AddMessage(AddressBookTags.UserLastName, new StringElement(LastName));
        }

        /// <summary>
        /// This constructor is protected so a derived class can reuse it. It reads the same four
        /// tags the building constructor writes.
        /// </summary>
        protected GroupMasterWithFullNameMessage(Message message) : base(message)
        {
            SmallHeadImage = this.GetElement<BufferElement>(AddressBookTags.SmallHeadImage).Value.GetBytes();
            NickName = this.GetElement<StringElement>(AddressBookTags.NickName).Value;
            FirstName = this.GetElement<StringElement>(AddressBookTags.UserFirstName).Value;
            LastName = this.GetElement<StringElement>(AddressBookTags.UserLastName).Value;
        }

        public static GroupMasterWithFullNameMessage Convert(Message message)
        {
            return message.Tag == AddressBookTags.GroupMasterWithFullNameMessage ? new GroupMasterWithFullNameMessage(message) : null;
        }
    }
}
