/*
 * Composite Vid2 types serialise by nesting. Each type writes its parts into a MemoryStream and
 * passes the result to an enclosing writer as a length-prefixed block. The reader returns that
 * block as a byte array for the nested FromBytes. Strings are UTF-16 text and long arrays travel
 * as one raw byte block, so every decode depends on issuing reads in the same sequence as the
 * writes.
 */
using System;
using System.Text;

namespace Alsaren.miviVel.Common.Vid2
{
    /// <summary>
    /// Reads values in the order and byte order written by AlsarenStreamWriter, using the
    /// platform's endianness through BitConverter.
    /// </summary>
    class AlsarenStreamReader
    {
        private readonly System.IO.Stream _stream;
        public AlsarenStreamReader(System.IO.Stream stream)
        {
            _stream = stream;
        }
        public string ReadString()
        {
            var size = ReadLength();
            var data = new byte[size];
            // The prefix counts bytes, not characters: "ab" is stored as a prefix of 4 followed by
            // 4 bytes.
            _stream.Read(data, 0, size);
            return Encoding.Unicode.GetString(data, 0, data.Length);
        }

        public int ReadInt()
        {
            var read = new byte[4];
            _stream.Read(read, 0, 4);
            return BitConverter.ToInt32(read, 0);
        }

        public short ReadShort()
        {
            var read = new byte[2];
            _stream.Read(read, 0, 2);
            return BitConverter.ToInt16(read, 0);
        }

        public long ReadLong()
        {
            var read = new byte[8];
            _stream.Read(read, 0, 8);
            return BitConverter.ToInt64(read, 0);
        }

        public float ReadFloat()
        {
            var read = new byte[4];
            _stream.Read(read, 0, 4);
            return BitConverter.ToSingle(read, 0);
        }

        public double ReadDouble()
        {
            var read = new byte[8];
            _stream.Read(read, 0, 8);
            return BitConverter.ToDouble(read, 0);
        }

        public bool ReadBool()
        {
            var read = new byte[1];
            _stream.Read(read, 0, 1);
            return BitConverter.ToBoolean(read, 0);
        }

        public byte ReadByte()
        {
            // At end of stream, Stream.ReadByte returns -1, and this cast turns it into 255.
            return (byte)_stream.ReadByte();
        }

        public byte[] ReadBytes()
        {
            var size = ReadLength();
            var read = new byte[size];
            _stream.Read(read, 0, size);
            return read;
        }

        public long[] ReadLongs()
        {
            var bytes = ReadBytes();
            // A block length that is not a multiple of 8 drops the trailing bytes; for example, 20
            // bytes give two longs.
            var ints = new long[bytes.Length / 8];
            Buffer.BlockCopy(bytes, 0, ints, 0, ints.Length * 8);
            return ints;
        }

        private int ReadLength()
        {
            var size = ReadInt();
            // Rejects a negative prefix and, for seekable streams, one larger than the bytes left.
            // With 10 bytes remaining, a prefix of 12 throws InvalidDataException before any
            // buffer is allocated.
            if (size < 0 || (_stream.CanSeek && size > _stream.Length - _stream.Position))
            {
                throw new System.IO.InvalidDataException("Length prefix exceeds the remaining data.");
            }
            return size;
        }
    }

    /// <summary>
    /// Each write matches one read in AlsarenStreamReader. Length-prefixed values put an int byte
    /// count first.
    /// </summary>
    class AlsarenStreamWriter
    {
        private readonly System.IO.Stream _stream;
        public AlsarenStreamWriter(System.IO.Stream stream)
        {
            _stream = stream;
        }

        public void WriteString(string value)
        {
            var data = Encoding.Unicode.GetBytes(value);
            WriteInt(data.Length);
            _stream.Write(data, 0, data.Length);
        }

        public void WriteInt(int value)
        {
            _stream.Write(BitConverter.GetBytes(value), 0, 4);
        }

        public void WriteShort(short value)
        {
            _stream.Write(BitConverter.GetBytes(value), 0, 2);
        }

        public void WriteLong(long value)
        {
            _stream.Write(BitConverter.GetBytes(value), 0, 8);
        }

        public void WriteFloat(float value)
        {
            _stream.Write(BitConverter.GetBytes(value), 0, 4);
        }

        public void WriteDouble(double value)
        {
            _stream.Write(BitConverter.GetBytes(value), 0, 8);
        }

        public void WriteBool(bool value)
        {
            // BitConverter gives a single byte for a bool, 1 for true and 0 for false, which
            // ReadBool turns back into a bool.
            _stream.Write(BitConverter.GetBytes(value), 0, 1);
        }

        public void WriteByte(byte value)
        {
            _stream.WriteByte(value);
        }

        public void WriteBytes(byte[] value)
        {
            // The value must be non-null; an empty array is written as a zero prefix alone.
            WriteInt(value.Length);
            _stream.Write(value, 0, value.Length);
        }

        public void WriteLongs(long[] value)
        {
            // Three longs become a 24-byte block preceded by the prefix 24, and ReadLongs divides
            // that by 8 to recover the count.
            var bytes = new byte[value.Length * 8];
            Buffer.BlockCopy( value, 0, bytes, 0, bytes.Length );
            WriteBytes(bytes);
        }
    }
}
