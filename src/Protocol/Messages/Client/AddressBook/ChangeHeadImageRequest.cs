/*
 * Requests a head image change for one address. The address id and a head image string go as
 * string elements, and a small head image goes as raw bytes in a buffer element. Convert matches
 * the ChangeHeadImage tag before the private constructor unpacks all three.
 */
using System;
using Alsaren.IUS.Common.IO;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.AddressBook
{
    public class ChangeHeadImageRequest : ClientRequestMessage
    {
        public string AddressId { get; }

        public byte[] SmallHeadImage { get; }
        
        public string HeadImage { get; }

        public ChangeHeadImageRequest(string addressId, byte[] smallHeadImage,string headImage)
            : base(AddressBookTags.ChangeHeadImage)
        {
            AddressId = addressId;
            AddMessage(AddressBookTags.AddressId, new StringElement(addressId));
            // A null small image becomes an empty array, so the buffer element is always built
            // from an array and this constructor never leaves the property null.
            SmallHeadImage = smallHeadImage ?? new byte[0];
            HeadImage = headImage;

            AddMessage(AddressBookTags.SmallHeadImage, new BufferElement(new ByteBuffer(SmallHeadImage)));
            AddMessage(AddressBookTags.HeadImage, new StringElement(headImage));
        }

        private ChangeHeadImageRequest(Message message) : base(message)
        {
            AddressId = GetElement<StringElement>(AddressBookTags.AddressId).Value;
            SmallHeadImage = GetElement<BufferElement>(AddressBookTags.SmallHeadImage).Value.GetBytes();
            HeadImage = GetElement<StringElement>(AddressBookTags.HeadImage).Value;
        }

        public static ChangeHeadImageRequest Convert(Message message)
        {
            return message.Tag == AddressBookTags.ChangeHeadImage
                ? new ChangeHeadImageRequest(message)
                : null;
        }
    }
}
