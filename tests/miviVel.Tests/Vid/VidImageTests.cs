/*
 * Checks the vid image file format. A file is written through AlsarenImageData in Create mode with
 * a probe, extended data and frames, then reopened in Open mode and compared field by field. The
 * lower-level readers are also given bad input, and each test checks that they either throw or
 * return null. xUnit creates a new instance for each test, so every test gets its own temporary
 * folder from the constructor, and Dispose deletes that folder with everything in it.
 */
using System;
using System.IO;
using System.Linq;
using Alsaren.miviVel.Common.Vid2;
using Alsaren.miviVel.Common.Vid2.Visuals;
using Alsaren.miviVel.Protocol.Infrastructures;
using Xunit;

namespace miviVel.Tests.Vid
{
    public class VidImageTests : IDisposable
    {
        /// <summary>
        /// A new Guid makes the folder unique for each test instance.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "vid-" + Guid.NewGuid().ToString("N"));

        public VidImageTests()
        {
            Directory.CreateDirectory(_folder);
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        private string WriteVid(int frameCount, byte[] extendedData)
        {
            // Every call writes to the same name, so each test writes one vid at most.
            var path = Path.Combine(_folder, "image.vid");
            var application = new AlsarenApplication("id", "originalId", "Carotid", "Vascular", true);
            using (var imageData = new AlsarenImageData(path, OperationMode.Create))
            {
                // The reading test compares the probe's name, type, frame rate and application
                // against these values.
                imageData.AddProbe(new AlsarenProbe("L10", (AlsarenProbeType)3, application, 25.5));
                imageData.AddExtendedData(extendedData);
                for (var index = 0; index < frameCount; index++)
                {
                    // The third byte of each frame's payload is its own index, so frames read back
                    // can be told apart.
                    var image = new AlsarenImage(index, 640, 480, new byte[] { 0xFF, 0xD8, (byte)index, 0xFF, 0xD9 });
                    // Each frame gets two visuals in this order: a 3D one with one mode, then a 2D
                    // one. The reader must keep that order.
                    var visual = new Alsaren3DVisual { ActiveModeType = AlsarenModeType.Undefined };
                    visual.Modes.Add(new AlsarenMode((AlsarenModeType)2));
                    image.Visuals.Add(visual);
                    image.Visuals.Add(new Alsaren2DVisual());
                    imageData.AddImage(image);
                }
            }
            // The path is returned only after disposing the Create-mode object, which ends the
            // write.
            return path;
        }

        [Fact]
        public void WrittenVidReadsBackTheSameFramesAndExtendedData()
        {
            // ScanDistance is given as a float here, which the reader turns back into 4.5f.
            var extended = new AlsarenCarotidExtendedData(4.5f, CarotidScanType.CarotidRight, CarotidScanDirection.BottomToTop);
            var path = WriteVid(3, extended.ToBytes());

            // No file with ".tmp" added to the path may remain once writing is done.
            Assert.False(File.Exists(path + ".tmp"));
            using (var imageData = new AlsarenImageData(path, OperationMode.Open))
            {
                Assert.Equal(3, imageData.Version);
                Assert.Equal(3, imageData.ImageCount);
                Assert.Equal("L10", imageData.Probe.Name);
                Assert.Equal((AlsarenProbeType)3, imageData.Probe.Type);
                Assert.Equal(25.5, imageData.Probe.FrameRate);
                Assert.Equal("Vascular", imageData.Probe.Application.ApplicationCategoryName);
                Assert.True(imageData.Probe.Application.IsUserDefined);

                Assert.True(AlsarenCarotidExtendedData.IsCarotid(imageData.ExtendedData));
                var carotid = AlsarenCarotidExtendedData.FromBytes(imageData.ExtendedData);
                Assert.Equal(4.5f, carotid.ScanDistance);
                Assert.Equal(CarotidScanType.CarotidRight, carotid.CarotidType);
                Assert.Equal(CarotidScanDirection.BottomToTop, carotid.CarotidDirection);

                // Frames are read from last to first, so each GetImage call must find its frame by
                // index.
                for (var index = 2; index >= 0; index--)
                {
                    var image = imageData.GetImage(index);
                    Assert.Equal(index, image.Index);
                    Assert.Equal(640, image.Width);
                    Assert.Equal(480, image.Height);
                    Assert.Equal(new byte[] { 0xFF, 0xD8, (byte)index, 0xFF, 0xD9 }, image.ImageData);
                    // The two visuals come back in the order they were added.
                    Assert.IsType<Alsaren3DVisual>(image.Visuals[0]);
                    Assert.IsType<Alsaren2DVisual>(image.Visuals[1]);
                    Assert.Equal((AlsarenModeType)2, image.Visuals[0].Modes.Single().Type);
                }
            }
        }

        [Fact]
        public void OpenFileRefusesAddingAndIndexesOutsideItsFrames()
        {
            var path = WriteVid(1, new byte[0]);
            // Not in a using block, because the test calls Close itself and then uses the object
            // after closing.
            var imageData = new AlsarenImageData(path, OperationMode.Open);

            Assert.Throws<InvalidOperationException>(() => imageData.AddImage(new AlsarenImage(1, 1, 1, new byte[0])));
            // With one frame the only valid index is 0, so 1 and -1 both throw.
            Assert.Throws<IndexOutOfRangeException>(() => imageData.GetImage(1));
            Assert.Throws<IndexOutOfRangeException>(() => imageData.GetImage(-1));
            imageData.Close();
            // After Close, reading throws InvalidOperationException rather than
            // IndexOutOfRangeException.
            Assert.Throws<InvalidOperationException>(() => imageData.GetImage(0));
        }

        [Fact]
        public void FileWithoutTheVidHeaderIsRefusedAndReleased()
        {
            var path = Path.Combine(_folder, "other.vid");
            using (var stream = File.Create(path))
            {
                // The file holds only a string and no vid header.
                new AlsarenStreamWriter(stream).WriteString("SOMETHING ELSE");
            }

            Assert.Throws<InvalidDataException>(() => new AlsarenImageData(path, OperationMode.Open));
            // File.Delete checks that the refused file can still be removed after the failed open.
            File.Delete(path);
        }

        [Fact]
        public void LengthPrefixBeyondTheDataIsRefused()
        {
            var bytes = new AlsarenImage(7, 2, 2, new byte[100]).ToBytes();

            // Dropping the last byte leaves the length prefix pointing past the end of the data.
            Assert.Throws<InvalidDataException>(() => AlsarenImage.FromBytes(bytes.Take(bytes.Length - 1).ToArray()));
        }

        [Fact]
        public void UnknownVisualTypeReadsAsNull()
        {
            var bytes = new Alsaren2DVisual().ToBytes();
            // Overwrites the first byte with 9, which the test treats as an unknown visual type.
            bytes[0] = 9;

            Assert.Null(AlsarenVisual.FromBytes(bytes));
        }

        [Theory]
        [InlineData(null)]
        [InlineData("")]
        [InlineData("count")]
        [InlineData("key")]
        [InlineData("type")]
        public void MalformedExtendedDataReadsAsNull(string fault)
        {
            // A null fault leaves bytes null, which is itself one of the malformed inputs.
            byte[] bytes = null;
            if (fault != null)
            {
                using (var stream = new MemoryStream())
                {
                    var writer = new AlsarenStreamWriter(stream);
                    if (fault == "count")
                    {
                        // A count of 1000 with no entries after it.
                        writer.WriteInt(1000);
                    }
                    else if (fault != "")
                    {
                        // One entry whose key string is followed by the value "4.5". The "key"
                        // case gives a two-part key, and the "type" case a three-part key ending
                        // in Decimal.
                        writer.WriteInt(1);
                        writer.WriteString(fault == "key" ? "Carotid,ScanDistance" : "Carotid,ScanDistance,Decimal");
                        writer.WriteString("4.5");
                    }
                    // The "" case writes nothing, so the stream ends up as an empty array.
                    bytes = stream.ToArray();
                }
            }

            // Both readers reject all five inputs without throwing.
            Assert.Null(VidExtendedData.FromBytes(bytes));
            Assert.False(AlsarenCarotidExtendedData.IsCarotid(bytes));
        }

        [Fact]
        public void CarotidFieldOfTheWrongTypeIsNotRead()
        {
            // ScanDistance is stored here as a double element, unlike the float the round-trip
            // test uses.
            var data = new VidExtendedData(new System.Collections.Generic.Dictionary<VidTag, IVidValue>
            {
                { new VidTag("Carotid", "ScanDistance"), new VidDoubleValueElement(4.5) },
                { new VidTag("Carotid", "ScanType"), new VidIntegerValueElement(1) },
                { new VidTag("Carotid", "ScanDirection"), new VidIntegerValueElement(0) }
            });

            // The data still counts as carotid, yet FromBytes returns null for it.
            Assert.True(AlsarenCarotidExtendedData.IsCarotid(data.ToBytes()));
            Assert.Null(AlsarenCarotidExtendedData.FromBytes(data.ToBytes()));
        }
    }
}
