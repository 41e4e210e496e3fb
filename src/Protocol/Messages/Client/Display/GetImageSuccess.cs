/*
 * Returns one image as its index plus its bytes, carried as a buffer element under the Image tag.
 * The encoding constructor wraps the byte array in a ByteBuffer, and the decoding constructor
 * reads the bytes back with GetBytes. GetImagesSuccess nests these replies and decodes them
 * through Convert.
 */
namespace Alsaren.miviVel.Protocol.Messages.Client.Display
{
    using Alsaren.IUS.Common.IO;
    using Alsaren.IUS.Common.Transfer;

	public class GetImageSuccess : DictionaryMessage
    {
        public byte[] ImageData { get; }

        public int ImageIndex { get; }

        public GetImageSuccess(int imageIndex, byte[] imageData) : base(DisplayTags.GetImageSuccess)
        {
            ImageIndex = imageIndex;
            ImageData = imageData;

            AddMessage(DisplayTags.ImageIndex, new IntegerElement(imageIndex));

            ByteBuffer imageBuffer = new ByteBuffer(imageData);
            AddMessage(DisplayTags.Image, new BufferElement(imageBuffer));
        }

        /// <summary>
        /// This constructor is public, so a caller using it directly skips the tag check in
        /// Convert.
        /// </summary>
        public GetImageSuccess(Message message) : base(message)
        {
            ImageData = GetElement<BufferElement>(DisplayTags.Image).Value.GetBytes();
            ImageIndex = GetElement<IntegerElement>(DisplayTags.ImageIndex).Value;
        }

        /// <summary>
        /// Returns null for any tag other than GetImageSuccess.
        /// </summary>
        public static GetImageSuccess Convert(Message message)
        {
            if (message.Tag == DisplayTags.GetImageSuccess)
            {
                return new GetImageSuccess(message);
            }

            return null;
        }
    }
}
