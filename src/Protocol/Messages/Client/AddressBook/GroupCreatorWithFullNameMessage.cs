/*
 * Group creator entry with full name. It extends AddressBaseMessagee under the
 * GroupCreatorWithFullNameMessage tag with a small head image, a nickname, and first and last
 * names. The public constructor normalises the image and writes all four extras under their tags.
 * The message constructor reads the same four tags back and is protected rather than private, so
 * derived types can reuse it. Convert checks the tag and returns null on a mismatch.
 */
using Alsaren.IUS.Common.IO;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.AddressBook
{
    class GroupCreatorWithFullNameMessage:AddressBaseMessagee
    {
        public byte[] SmallHeadImage { get; }

        public string NickName { get; }

        public string FirstName { get;}

        public string LastName { get; }

        public GroupCreatorWithFullNameMessage(string id, string name, byte[] smallHeadImage, string nickName, string firstName, string lastName) : base(AddressBookTags.GroupCreatorWithFullNameMessage, id, name)
        {
            NickName = nickName;
            // A null image becomes an empty array so that ByteBuffer always gets an array.
            SmallHeadImage = smallHeadImage ?? new byte[0];
            FirstName = firstName;
            LastName = lastName;

            AddMessage(AddressBookTags.SmallHeadImage, new BufferElement(new ByteBuffer(SmallHeadImage)));
            AddMessage(AddressBookTags.NickName, new StringElement(NickName));
            // UserFirstName and UserLastName are the same tags GetUserAddressDetailResult uses for
            // a user's names.
            AddMessage(AddressBookTags.UserFirstName, new StringElement(FirstName));
            AddMessage(AddressBookTags.UserLastName, new StringElement(LastName));
        }

        protected GroupCreatorWithFullNameMessage(Message message) : base(message)
        {
            SmallHeadImage = GetElement<BufferElement>(AddressBookTags.SmallHeadImage).Value.GetBytes();
            NickName = GetElement<StringElement>(AddressBookTags.NickName).Value;
            FirstName = GetElement<StringElement>(AddressBookTags.UserFirstName).Value;
            LastName = GetElement<StringElement>(AddressBookTags.UserLastName).Value;
        }

        public static GroupCreatorWithFullNameMessage Convert(Message message)
        {
            if (message.Tag != AddressBookTags.GroupCreatorWithFullNameMessage)
            {
                return null;
            }
            return new GroupCreatorWithFullNameMessage(message);
        }
    }
}
