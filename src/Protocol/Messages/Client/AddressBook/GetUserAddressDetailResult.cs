/*
 * Reply with one user's full address-book detail: id, names, contact fields, a small head image, a
 * head image string, a deleted flag, profile fields and a remark name. The public constructor sets
 * every property and then writes each one under its own AddressBookTags tag. The private
 * constructor, reached through Convert after a tag check, reads the same tags back one by one. The
 * two constructors must stay paired field by field, because a tag written by one and not read by
 * the other is lost or leads to a lookup of an absent element.
 */
using Alsaren.IUS.Common.IO;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Protocol.Messages.Client.AddressBook
{
    class GetUserAddressDetailResult:DictionaryMessage
    {
        public string Id { get; }

        public string Name { get; }

        public string LastName { get; }

        public string FirstName { get; }

        public string Phone { get; }

        public string Email { get; }

        public byte[] SmallHeadImage { get; }

        public string HeadImage { get; }

        public bool IsDeleted { get; }

        /// <summary>
        /// This and the next four properties have setters, but their elements are created once in
        /// the constructor from the values at that time. Assigning a new value later changes only
        /// the property.
        /// </summary>
        public string NickName { get; set; }

        public GenderType GenderType { get; set; }

        public string Region { get; set; }

        public string Hospital { get; set; }

        public string Department { get; set; }

        public string RemarkName { get; set; }

        public GetUserAddressDetailResult(string id, string name, string lastName, string firstName, string phone,
            string email, byte[] smallHeadImage, string headImage, bool isDeleted, string nickName, GenderType genderType, string region, string hospital, string department, string remarkName) :
            base(AddressBookTags.GetUserAddressDetailResult)
        {
            Id = id;
            Name = name;
            LastName = lastName;
            FirstName = firstName;
            Phone = phone;
            Email = email;
            // A null image becomes an empty array, so ByteBuffer never gets null and
            // SmallHeadImage is never null on the sending side.
            SmallHeadImage = smallHeadImage ?? new byte[0];
            HeadImage = headImage;
            IsDeleted = isDeleted;
            NickName = nickName;
            GenderType = genderType;
            Region = region;
            Hospital = hospital;
            Department = department;
            RemarkName = remarkName;

            // The element order here does not matter to the reader, which looks each field up by
            // tag.
            AddMessage(AddressBookTags.AddressId,new StringElement(id));
            AddMessage(AddressBookTags.AddressName,new StringElement(name));
            AddMessage(AddressBookTags.UserLastName,new StringElement(lastName));
            AddMessage(AddressBookTags.UserFirstName,new StringElement(firstName));
            AddMessage(AddressBookTags.UserPhone,new StringElement(phone));
            AddMessage(AddressBookTags.UserEmail,new StringElement(email));
            AddMessage(AddressBookTags.SmallHeadImage,new BufferElement(new ByteBuffer(SmallHeadImage)));
            AddMessage(AddressBookTags.HeadImage,new StringElement(headImage));
            AddMessage(AddressBookTags.IsDeleted,new BoolElement(isDeleted));
            AddMessage(AddressBookTags.NickName,new StringElement(NickName));
            // The enum goes out as its int value and is cast back on read. A number with no named
            // GenderType member still casts without error.
            AddMessage(AddressBookTags.GenderType,new IntegerElement((int)GenderType));
            AddMessage(AddressBookTags.Region,new StringElement(Region));
            AddMessage(AddressBookTags.Hospital,new StringElement(Hospital));
            AddMessage(AddressBookTags.Department,new StringElement(Department));
            AddMessage(AddressBookTags.RemarkName,new StringElement(RemarkName));
        }

        private GetUserAddressDetailResult(Message message) : base(message)
        {
            Id = GetElement<StringElement>(AddressBookTags.AddressId).Value;
            Name = GetElement<StringElement>(AddressBookTags.AddressName).Value;
            LastName = GetElement<StringElement>(AddressBookTags.UserLastName).Value;
            FirstName = GetElement<StringElement>(AddressBookTags.UserFirstName).Value;
            Phone = GetElement<StringElement>(AddressBookTags.UserPhone).Value;
            Email = GetElement<StringElement>(AddressBookTags.UserEmail).Value;
            // The image bytes come back through the buffer's GetBytes, the counterpart of the
            // ByteBuffer built in the public constructor.
            SmallHeadImage = GetElement<BufferElement>(AddressBookTags.SmallHeadImage).Value.GetBytes();
            HeadImage = GetElement<StringElement>(AddressBookTags.HeadImage).Value;
            IsDeleted = GetElement<BoolElement>(AddressBookTags.IsDeleted).Value;
            NickName = GetElement<StringElement>(AddressBookTags.NickName).Value;
            GenderType= (GenderType) GetElement<IntegerElement>(AddressBookTags.GenderType).Value;
            Region = GetElement<StringElement>(AddressBookTags.Region).Value;
            Hospital = GetElement<StringElement>(AddressBookTags.Hospital).Value;
            Department = GetElement<StringElement>(AddressBookTags.Department).Value;
            RemarkName = GetElement<StringElement>(AddressBookTags.RemarkName).Value;
        }

        public new static GetUserAddressDetailResult Convert(Message message)
        {
            if (message.Tag != AddressBookTags.GetUserAddressDetailResult)
            {
                return null;
            }
            return new GetUserAddressDetailResult(message);
        }
    }
}
