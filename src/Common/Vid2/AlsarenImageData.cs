/*
 * Stores a sequence of images in one file behind a header holding a format version, a probe, an
 * image format, extended data and a table of image offsets. In Create mode, images are appended to
 * a temporary ".tmp" file as they arrive. Close then writes the final file as the header and
 * offset table followed by a copy of the temporary data, and deletes the temporary file. In Open
 * mode, the constructor reads the header and offset table, and GetImage seeks to one offset and
 * decodes one image. One lock guards each add, get and close, since they all move the one shared
 * stream position.
 */
using System;
using System.Collections.Generic;

namespace Alsaren.miviVel.Common.Vid2
{
    public class AlsarenImageData : IDisposable
    {
        private readonly OperationMode _operationMode;
        private readonly object _addGetLocker = new object();
        private readonly System.IO.Stream _stream;
        private readonly AlsarenStreamReader _reader;
        private readonly AlsarenStreamWriter _writer;
        private readonly string _filePath;
        /// <summary>
        /// Stream offset of each image's length prefix; in Create mode these are offsets in the
        /// temporary file until Close shifts them to final-file offsets.
        /// </summary>
        private readonly List<long> _imagePositionList;
        private bool _disposed;
        private bool _closed;
        private const string Header = "ALSAREN IMAGE DATA";
        public int Version { get; }
        public int ImageCount { get; private set; }
        public AlsarenProbe Probe { get; private set; }
        public VidImageFormat ImageFormat { get;}
        public byte[] ExtendedData { get; set; }

        public AlsarenImageData(string filePath, OperationMode mode)
        {
            ImageFormat = VidImageFormat.Jpeg;
            _filePath = filePath;
            _operationMode = mode;
            ExtendedData = new byte[0];
            if (mode == OperationMode.Create)
            {
                // Images go to a side file because the offset table, which comes before them in
                // the final file, is only known once all images are added.
                var tempFilePath = _filePath + ".tmp";
                _stream = new System.IO.FileStream(tempFilePath, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite, System.IO.FileShare.ReadWrite);
                _writer = new AlsarenStreamWriter(_stream);
                Version = 3;
                Probe = null;
                _imagePositionList = new List<long>();
                ImageCount = 0;
            }
            else
            {
                // Any mode other than Create opens the existing file and reads the header in the
                // exact order Close writes it.
                _stream = new System.IO.FileStream(_filePath, System.IO.FileMode.Open, System.IO.FileAccess.ReadWrite, System.IO.FileShare.ReadWrite);
                _reader = new AlsarenStreamReader(_stream);
                var header = _reader.ReadString();
                if (header != Header)
                {
                    _stream.Dispose();
                    throw new System.IO.InvalidDataException("File is not a VID file.");
                }

                Version = _reader.ReadInt();

                var probeData = _reader.ReadBytes();
                Probe = AlsarenProbe.FromBytes(probeData);

                ImageFormat = (VidImageFormat) _reader.ReadInt();

                ExtendedData = _reader.ReadBytes();

                // Only the offset table is loaded here; images are decoded on demand by GetImage.
                _imagePositionList = new List<long>(_reader.ReadLongs());
                ImageCount = _imagePositionList.Count;
            }
        }

        public void AddProbe(AlsarenProbe probe)
        {
            Probe = probe;
        }

        public void AddExtendedData(byte[] extendedData)
        {
            ExtendedData = extendedData;
        }

        public void AddImage(AlsarenImage image)
        {
            if (_closed)
            {
                throw new System.InvalidOperationException("ImageData closed.");
            }

            if (_operationMode != OperationMode.Create)
            {
                throw new System.InvalidOperationException("Can not add image under open mode.");
            }

            lock (_addGetLocker)
            {
                // The position is taken before the write so the stored offset points at the length
                // prefix that ReadBytes in GetImage expects.
                var position = _stream.Position;
                _writer.WriteBytes(image.ToBytes());
                _imagePositionList.Add(position);
                ImageCount = ImageCount + 1;
            }
        }

        public AlsarenImage GetImage(int index)
        {
            if (_closed)
            {
                throw new System.InvalidOperationException("ImageData closed.");
            }

            if (_operationMode != OperationMode.Open)
            {
                throw new System.InvalidOperationException("Can not open image under create mode.");
            }

            if (index >= ImageCount || index < 0)
            {
                throw new System.IndexOutOfRangeException("Can not find image Data");
            }

            lock (_addGetLocker)
            {
                // Seeking and reading stay under the lock because another caller could move the
                // shared position between the two steps.
                _stream.Position = _imagePositionList[index];
                return AlsarenImage.FromBytes(_reader.ReadBytes());
            }
        }

        public void Close()
        {
            if (!_closed)
            {
                lock (_addGetLocker)
                {
                    if (_operationMode == OperationMode.Create)
                    {
                        using (var file = System.IO.File.Create(_filePath))
                        {
                            var writer = new AlsarenStreamWriter(file);
                            writer.WriteString(Header);
                            writer.WriteInt(Version);
                            writer.WriteBytes(Probe.ToBytes());
                            writer.WriteInt((int) ImageFormat);
                            writer.WriteBytes(ExtendedData);
                            // WriteLongs emits a 4-byte length prefix plus 8 bytes per offset, so
                            // this is the size of the table about to be written. For example, with
                            // 100 header bytes before the table and 2 images, positionSize is 20
                            // and baseOffset is 120, so an image at temporary offset 0 lands at
                            // 120 in the final file.
                            var positionSize = _imagePositionList.Count * 8 + 4;
                            var baseOffset = file.Length + positionSize;
                            for (var i = 0; i < _imagePositionList.Count; i++)
                            {
                                _imagePositionList[i] = _imagePositionList[i] + baseOffset;
                            }
                            writer.WriteLongs(_imagePositionList.ToArray());
                            // Rewinds the temporary stream so CopyTo appends all image data right
                            // after the offset table, where the shifted offsets expect it.
                            _stream.Position = 0;
                            _stream.CopyTo(file);
                        }
                    }

                    _stream.Dispose();
                    if (_operationMode == OperationMode.Create)
                    {
                        // The temporary stream was disposed just above, which releases its handle
                        // before the delete.
                        System.IO.File.Delete(_filePath + ".tmp");
                    }
                }

                // From here on, AddImage and GetImage throw, and further Close or Dispose calls do
                // nothing.
                _closed = true;
            }
        }
        protected void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                Close();
            }

            _disposed = true;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
