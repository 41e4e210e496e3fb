/*
 * Describes one live talk between a sender and a target: the chat table, both party ids, a talking
 * mode and four URLs, an upload and a download URL for each party. The constructor stores the
 * values and writes eight elements, with the mode as its integer value. Convert matches the tag
 * and the private constructor reads all eight back. ToString flattens the same fields into one
 * semicolon-separated line.
 */
using System;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.LiveTalking
{
    public class LiveTalkingMessage : DictionaryMessage
    {
        public string ChatTableId { get; }

        public string SenderId { get; }

        public string TargetId { get; }

        public string SenderUploadUrl { get; }

        public string SenderDownloadUrl { get; }

        public string TargetUploadUrl { get; }

        public string TargetDownloadUrl { get; }

        public LiveTalkingMode LiveTalkingMode { get; }

        /// <summary>
        /// The four URLs are optional and default to null. All four elements are still written,
        /// each wrapping whatever value was passed.
        /// </summary>
        public LiveTalkingMessage(string chatTableId, string senderId, string targetId, LiveTalkingMode liveTalkingMode
            , string senderUploadUrl = null, string senderDownloadUrl = null, string targetUploadUrl = null, string targetDownloadUrl = null)
            : base(LiveTalkingTags.LiveTalkingMessage)
        {
            ChatTableId = chatTableId;
            SenderId = senderId;
            TargetId = targetId;
            LiveTalkingMode = liveTalkingMode;
            SenderDownloadUrl = senderDownloadUrl;
            SenderUploadUrl = senderUploadUrl;
            TargetUploadUrl = targetUploadUrl;
            TargetDownloadUrl = targetDownloadUrl;
            AddMessage(LiveTalkingTags.ChatTableId, new StringElement(chatTableId));
            AddMessage(LiveTalkingTags.SenderId, new StringElement(senderId));
            AddMessage(LiveTalkingTags.TargetId, new StringElement(targetId));
            AddMessage(LiveTalkingTags.SenderUploadUrl, new StringElement(senderUploadUrl));
            AddMessage(LiveTalkingTags.SenderDownloadUrl, new StringElement(senderDownloadUrl));
            AddMessage(LiveTalkingTags.TargetUploadUrl, new StringElement(targetUploadUrl));
            AddMessage(LiveTalkingTags.TargetDownloadUrl, new StringElement(targetDownloadUrl));
            AddMessage(LiveTalkingTags.LiveTalkingMode, new IntegerElement((int) liveTalkingMode));
        }

        private LiveTalkingMessage(Message message) : base(message)
        {
            ChatTableId = GetElement<StringElement>(LiveTalkingTags.ChatTableId).Value;
            TargetId = GetElement<StringElement>(LiveTalkingTags.TargetId).Value;
            SenderId = GetElement<StringElement>(LiveTalkingTags.SenderId).Value;
            SenderUploadUrl = GetElement<StringElement>(LiveTalkingTags.SenderUploadUrl).Value;
            SenderDownloadUrl = GetElement<StringElement>(LiveTalkingTags.SenderDownloadUrl).Value;
            TargetUploadUrl = GetElement<StringElement>(LiveTalkingTags.TargetUploadUrl).Value;
            TargetDownloadUrl = GetElement<StringElement>(LiveTalkingTags.TargetDownloadUrl).Value;
            // The integer is cast back to LiveTalkingMode without a range check, so an undefined
            // value survives as a number.
            LiveTalkingMode = (LiveTalkingMode) GetElement<IntegerElement>(LiveTalkingTags.LiveTalkingMode).Value;
        }

        public static LiveTalkingMessage Convert(Message message)
        {
            return message.Tag != LiveTalkingTags.LiveTalkingMessage ? null : new LiveTalkingMessage(message);
        }

        /// <summary>
        /// The fields are joined in a fixed order: chat table, sender, target, mode name, then
        /// sender upload, sender download, target upload, target download. With ChatTableId "c1",
        /// SenderId "a", TargetId "b" and no URLs, the text is "c1;a;b;" followed by the mode name
        /// and ";;;;". Interpolating null yields an empty string.
        /// </summary>
        public override string ToString()
        {
            return $"{ChatTableId};{SenderId};{TargetId};{LiveTalkingMode.ToString()};{SenderUploadUrl};{SenderDownloadUrl};{TargetUploadUrl};{TargetDownloadUrl}";
        }
    }
}
