using System;
using System.Buffers.Binary;
using System.IO;
using System.Net.Sockets;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.IUS.Common.Network.Tcp
{
    /// <summary>
    /// Frames over a connected socket, the same for both ends. On the wire a frame is an int32
    /// count of the bytes that follow, then one byte (1 for a reply), the int32 id, index and
    /// count, then the message as MessageSerializer writes it. All numbers are little-endian.
    /// </summary>
    public class TcpConnection : ITcp
    {
        private const int HeaderSize = 13;
        private readonly Socket _socket;
        private readonly NetworkStream _stream;
        private readonly object _writeLock = new object();

        public TcpConnection(Socket socket)
        {
            _socket = socket;
            _socket.NoDelay = true;
            _stream = new NetworkStream(socket, true);
        }

        public void Write(TcpFrame frame)
        {
            var body = MessageSerializer.Serialize(frame.Message);
            var bytes = new byte[4 + HeaderSize + body.Length];
            BinaryPrimitives.WriteInt32LittleEndian(bytes.AsSpan(0), HeaderSize + body.Length);
            bytes[4] = frame.IsReply ? (byte)1 : (byte)0;
            BinaryPrimitives.WriteInt32LittleEndian(bytes.AsSpan(5), frame.Id);
            BinaryPrimitives.WriteInt32LittleEndian(bytes.AsSpan(9), frame.Index);
            BinaryPrimitives.WriteInt32LittleEndian(bytes.AsSpan(13), frame.Count);
            Buffer.BlockCopy(body, 0, bytes, 4 + HeaderSize, body.Length);
            lock (_writeLock)
            {
                _stream.Write(bytes, 0, bytes.Length);
            }
        }

        public TcpFrame Read()
        {
            var lengthBytes = new byte[4];
            int read = _stream.ReadAtLeast(lengthBytes, 4, false);
            if (read == 0)
            {
                return null;
            }
            if (read < 4)
            {
                throw new InvalidDataException("The link closed inside a frame.");
            }
            int length = BinaryPrimitives.ReadInt32LittleEndian(lengthBytes);
            if (length < HeaderSize)
            {
                throw new InvalidDataException($"Invalid frame length {length}.");
            }
            var bytes = new byte[length];
            if (_stream.ReadAtLeast(bytes, length, false) < length)
            {
                throw new InvalidDataException("The link closed inside a frame.");
            }
            var message = MessageSerializer.Deserialize(bytes.AsSpan(HeaderSize).ToArray());
            return new TcpFrame(bytes[0] == 1,
                BinaryPrimitives.ReadInt32LittleEndian(bytes.AsSpan(1)),
                BinaryPrimitives.ReadInt32LittleEndian(bytes.AsSpan(5)),
                BinaryPrimitives.ReadInt32LittleEndian(bytes.AsSpan(9)),
                message);
        }

        public void Close()
        {
            try
            {
                _socket.Shutdown(SocketShutdown.Both);
            }
            catch (Exception e) when (e is SocketException || e is ObjectDisposedException)
            {
                // The link may already be gone; closing it still releases the socket.
            }
            _stream.Close();
        }
    }
}
