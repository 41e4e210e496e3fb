/*
 * Converts a Message tree to bytes and back. Writing walks the tree with a BinaryWriter on a
 * MemoryStream; reading walks a byte array with a shared position that each read advances, looking
 * every tag id up with MessageTag.FindTag to learn how its element is laid out. Dictionary and
 * List elements recurse into their children, so one call covers a whole nested message.
 */
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Alsaren.IUS.Common.IO;

namespace Alsaren.IUS.Common.Transfer
{
    /// <summary>
    /// The one byte format of a message, for both ends of a connection. All numbers are
    /// little-endian.
    /// A message is its tag id (int32) and then its element, written as the tag's TransferType
    /// says: String and Binary as an int32 byte count (-1 for null) and the bytes (UTF-8 for text),
    /// Integer as int32, Bool as one byte, DateTime as the int64 of DateTime.ToBinary, Float and
    /// Double as IEEE 754, Dictionary and List as an int32 count and then each child message.
    /// </summary>
    public static class MessageSerializer
    {
        public static byte[] Serialize(Message message)
        {
            using (var stream = new MemoryStream())
            {
                // leaveOpen lets the writer be disposed, which flushes it, before the stream's
                // bytes are copied out; strings never go through the writer's encoding, since
                // WriteBytes sends them as counted UTF-8.
                using (var writer = new BinaryWriter(stream, Encoding.UTF8, true))
                {
                    WriteMessage(writer, message);
                }
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Reads the one message that the bytes hold. Throws InvalidDataException when the bytes
        /// end early or go on after the message, or when a tag id is not registered.
        /// </summary>
        public static Message Deserialize(byte[] bytes)
        {
            int position = 0;
            var message = ReadMessage(bytes, ref position);
            // Trailing bytes are rejected, so two messages sent in one array fail instead of the
            // second being lost.
            if (position != bytes.Length)
            {
                throw new InvalidDataException($"{bytes.Length - position} bytes follow the message {message.Tag}.");
            }
            return message;
        }

        private static void WriteMessage(BinaryWriter writer, Message message)
        {
            writer.Write(message.Tag.Id);
            var element = message.Element;
            switch (message.Tag.TransferType)
            {
                case TransferType.String:
                    // Each cast assumes the element matches the tag's TransferType; a mismatch
                    // throws InvalidCastException.
                    var text = ((StringElement)element).Value;
                    // Null writes count -1 and an empty string count 0, so the two stay apart
                    // after a round trip.
                    WriteBytes(writer, text == null ? null : Encoding.UTF8.GetBytes(text));
                    break;
                case TransferType.Integer:
                    writer.Write(((IntegerElement)element).Value);
                    break;
                case TransferType.Bool:
                    writer.Write(((BoolElement)element).Value);
                    break;
                case TransferType.DateTime:
                    writer.Write(((DateTimeElement)element).Value.ToBinary());
                    break;
                case TransferType.Binary:
                    // The whole buffer is loaded here, so a FileBuffer reads its entire file; a
                    // null buffer writes -1.
                    WriteBytes(writer, ((BufferElement)element).Value?.GetBytes());
                    break;
                case TransferType.Float:
                    writer.Write(((FloatElement)element).Value);
                    break;
                case TransferType.Double:
                    writer.Write(((DoubleElement)element).Value);
                    break;
                case TransferType.Dictionary:
                    // Dictionary and List share one layout; only the reader tells them apart, by
                    // the tag.
                    WriteMessages(writer, ((DictionaryElement)element).Value);
                    break;
                case TransferType.List:
                    WriteMessages(writer, ((ListElement)element).Value);
                    break;
                default:
                    throw new InvalidOperationException($"Unknown transfer type of {message.Tag}.");
            }
        }

        private static void WriteMessages(BinaryWriter writer, IReadOnlyList<Message> messages)
        {
            // For example a List tag holding two Integer messages takes 4 (id) + 4 (count) + 2 ×
            // (4 + 4) = 24 bytes.
            writer.Write(messages.Count);
            foreach (var message in messages)
            {
                WriteMessage(writer, message);
            }
        }

        private static void WriteBytes(BinaryWriter writer, byte[] bytes)
        {
            if (bytes == null)
            {
                writer.Write(-1);
                return;
            }
            writer.Write(bytes.Length);
            writer.Write(bytes);
        }

        private static Message ReadMessage(byte[] bytes, ref int position)
        {
            int id = BinaryPrimitives.ReadInt32LittleEndian(Take(bytes, ref position, 4));
            // An unregistered id stops the read, since without a tag the element's length is
            // unknown.
            var tag = MessageTag.FindTag(id);
            if (tag == null)
            {
                throw new InvalidDataException($"Unknown tag id {id}.");
            }
            switch (tag.TransferType)
            {
                case TransferType.String:
                    var text = ReadBytes(bytes, ref position);
                    return new Message(tag, new StringElement(text == null ? null : Encoding.UTF8.GetString(text)));
                case TransferType.Integer:
                    return new Message(tag, new IntegerElement(BinaryPrimitives.ReadInt32LittleEndian(Take(bytes, ref position, 4))));
                case TransferType.Bool:
                    // Any non-zero byte reads as true.
                    return new Message(tag, new BoolElement(Take(bytes, ref position, 1)[0] != 0));
                case TransferType.DateTime:
                    return new Message(tag, new DateTimeElement(DateTime.FromBinary(BinaryPrimitives.ReadInt64LittleEndian(Take(bytes, ref position, 8)))));
                case TransferType.Binary:
                    var data = ReadBytes(bytes, ref position);
                    // A count of -1 gives a BufferElement with no buffer, matching a null written
                    // buffer.
                    return new Message(tag, new BufferElement(data == null ? null : new ByteBuffer(data)));
                case TransferType.Float:
                    return new Message(tag, new FloatElement(BinaryPrimitives.ReadSingleLittleEndian(Take(bytes, ref position, 4))));
                case TransferType.Double:
                    return new Message(tag, new DoubleElement(BinaryPrimitives.ReadDoubleLittleEndian(Take(bytes, ref position, 8))));
                case TransferType.Dictionary:
                    // Children are added to a DictionaryMessage, which is returned itself rather
                    // than wrapped in a new Message like the other types.
                    var dictionary = new DictionaryMessage(tag);
                    int childCount = BinaryPrimitives.ReadInt32LittleEndian(Take(bytes, ref position, 4));
                    for (int i = 0; i < childCount; i++)
                    {
                        dictionary.AddMessage(ReadMessage(bytes, ref position));
                    }
                    return dictionary;
                case TransferType.List:
                    var list = new ListElement();
                    int itemCount = BinaryPrimitives.ReadInt32LittleEndian(Take(bytes, ref position, 4));
                    for (int i = 0; i < itemCount; i++)
                    {
                        list.AddMessage(ReadMessage(bytes, ref position));
                    }
                    return new Message(tag, list);
                default:
                    throw new InvalidDataException($"Unknown transfer type of {tag}.");
            }
        }

        private static byte[] ReadBytes(byte[] bytes, ref int position)
        {
            int length = BinaryPrimitives.ReadInt32LittleEndian(Take(bytes, ref position, 4));
            // -1 is the only negative count accepted, meaning null.
            if (length == -1)
            {
                return null;
            }
            if (length < 0)
            {
                throw new InvalidDataException($"Invalid byte count {length}.");
            }
            // ToArray copies, so the result doesn't share memory with the input array.
            return Take(bytes, ref position, length).ToArray();
        }

        private static ReadOnlySpan<byte> Take(byte[] bytes, ref int position, int count)
        {
            // Written as a subtraction so a huge count can't overflow: at position 8 of 10 bytes,
            // asking for 4 leaves 2 < 4 and throws.
            if (bytes.Length - position < count)
            {
                throw new InvalidDataException("The message ends before its last element.");
            }
            var span = new ReadOnlySpan<byte>(bytes, position, count);
            // The position moves only after the check, so a failed read leaves it unchanged.
            position += count;
            return span;
        }
    }
}
