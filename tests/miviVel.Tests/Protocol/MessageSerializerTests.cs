/*
 * Round-trip tests for MessageSerializer. Each test instance first runs
 * ClientTagsInitializer.Initialize, then serializes a message, deserializes the bytes and reads
 * them back through the message type's Convert. The checks cover flat fields, nested lists in
 * order, DateTime kind, empty arrays and result codes. The last test corrupts the serialized bytes
 * in three ways and expects InvalidDataException each time.
 */
using System;
using System.IO;
using System.Linq;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Infrastructures;
using Alsaren.miviVel.Protocol.Initializers;
using Alsaren.miviVel.Protocol.Messages.Client.Remedical;
using Alsaren.miviVel.Protocol.Messages.Client.Remedical.TerminalDatas;
using Alsaren.miviVel.Protocol.Messages.Login;
using Xunit;

namespace miviVel.Tests.Protocol
{
    public class MessageSerializerTests
    {
        public MessageSerializerTests()
        {
            ClientTagsInitializer.Initialize();
        }

        private static Message RoundTrip(Message message)
        {
            // Serializing and then deserializing gives back a base Message, which each test
            // converts to its concrete type.
            return MessageSerializer.Deserialize(MessageSerializer.Serialize(message));
        }

        [Fact]
        public void LoginRequestComesBackWithItsFields()
        {
            var sent = new LoginRequest("ann", "secret", LoginSource.PersonalComputer, LoginType.User, "client-1", true);

            var read = LoginRequest.Convert(RoundTrip(sent));

            Assert.NotNull(read);
            Assert.Equal(("ann", "secret", LoginSource.PersonalComputer, LoginType.User, "client-1", true),
                (read.Name, read.Password, read.Source, read.Type, read.ClientId, read.Force));
        }

        [Fact]
        public void ListsOfNestedMessagesComeBackInOrder()
        {
            // The Utc kind is set on purpose: the assertion on the first image checks that the
            // kind survives the round trip, not only the value.
            var createTime = new DateTime(2024, 3, 1, 8, 30, 0, DateTimeKind.Utc);
            var comment = new ImageCommentMessage("c1", "fine", 4.5, createTime, createTime, new UserInfoMessage("u1"));
            var images = new[]
            {
                new ImageDataMessage("d1", VidType.AlsarenVidMovie, "Carotid", "p1", createTime,
                    new[] { new ImageFileMessage("f1", "token-1", ImageQuality.High), new ImageFileMessage("f2", "token-2", ImageQuality.Low) },
                    new[] { comment }),
                new ImageDataMessage("d2", VidType.Image, "Abdomen", "p2", createTime, new ImageFileMessage[0], new ImageCommentMessage[0])
            };

            // PatientInfo is sent as null and must come back null; the second image's empty arrays
            // must come back empty.
            var read = GetPatientRecordDatasSuccess.Convert(RoundTrip(new GetPatientRecordDatasSuccess(images, true, null)));

            Assert.True(read.AvalailbeToDoRecord);
            Assert.Null(read.PatientInfo);
            Assert.Equal(new[] { "d1", "d2" }, read.Datas.Select(d => d.Id));
            var first = read.Datas[0];
            Assert.Equal((VidType.AlsarenVidMovie, "Carotid", createTime, DateTimeKind.Utc), (first.DataType, first.Application, first.CreateTime, first.CreateTime.Kind));
            Assert.Equal(new[] { "token-1:High", "token-2:Low" }, first.Files.Select(f => f.FileName + ":" + f.ImageQuality));
            Assert.Equal(("c1", 4.5, "u1"), (first.Comments[0].Id, first.Comments[0].Score, first.Comments[0].User.Id));
            Assert.Empty(read.Datas[1].Files);
        }

        [Fact]
        public void ResultReadBackEqualsTheCodeItWasSentAs()
        {
            // The result code itself is serialized and must compare equal, through ==, to the code
            // it was sent as, and unequal to OK.
            var read = ResultMessage.Convert(RoundTrip(CCR.DuplicatedName));

            Assert.True(read == CCR.DuplicatedName);
            Assert.True(read != CCR.OK);
        }

        [Theory]
        [InlineData("truncated")]
        [InlineData("unknown tag")]
        [InlineData("trailing bytes")]
        public void MalformedBytesAreRefused(string fault)
        {
            // Uses the LoginRequest constructor without client id and force, then damages the
            // bytes in one of three ways.
            var bytes = MessageSerializer.Serialize(new LoginRequest("ann", "secret", LoginSource.PersonalComputer, LoginType.User));
            switch (fault)
            {
                case "truncated":
                    // Dropping the last byte leaves the message short.
                    bytes = bytes.Take(bytes.Length - 1).ToArray();
                    break;
                case "unknown tag":
                    // Writes the int 999 over the first four bytes, which the "unknown tag" case
                    // treats as a tag that no message has.
                    BitConverter.GetBytes(999).CopyTo(bytes, 0);
                    break;
                default:
                    // One extra zero byte after a complete message must also be refused.
                    bytes = bytes.Concat(new byte[] { 0 }).ToArray();
                    break;
            }

            Assert.Throws<InvalidDataException>(() => MessageSerializer.Deserialize(bytes));
        }
    }
}
