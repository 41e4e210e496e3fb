/*
 * Group creator entry that extends AddressBaseMessagee, which receives the GroupCreator tag, id
 * and name, with a small head image and a nickname. The public constructor normalises the image
 * and writes both extra fields. The private constructor, reached through Convert after a tag
 * check, reads them back.
 */
using Alsaren.IUS.Common.IO;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.AddressBook
{
    class GroupCreatorMessage:AddressBaseMessagee
    {
        public byte[] SmallHeadImage { get; }

        public string NickName { get; }

        public GroupCreatorMessage(string id, string name, byte[] smallHeadImage, string nickName) : base(AddressBookTags.GroupCreator, id, name)
        {
            NickName = nickName;
            // Null becomes an empty array, so the ByteBuffer below never receives null and
            // SmallHeadImage is never null after construction.
            SmallHeadImage = smallHeadImage??new byte[0];

            AddMessage(AddressBookTags.SmallHeadImage,new BufferElement(new ByteBuffer(SmallHeadImage)));
            AddMessage(AddressBookTags.NickName,new StringElement(NickName));
        }

        private GroupCreatorMessage(Message message):base(message)
        {
            // The image comes back through the buffer's GetBytes, the counterpart of the
            // ByteBuffer written by the public constructor.
            SmallHeadImage= GetElement<BufferElement>(AddressBookTags.SmallHeadImage).Value.GetBytes();
            NickName = GetElement<StringElement>(AddressBookTags.NickName).Value;
        }

        public static GroupCreatorMessage Convert(Message message)
        {
            if (message.Tag != AddressBookTags.GroupCreator)
            {
                return null;
            }
            return new GroupCreatorMessage(message);
        }
    }
}
