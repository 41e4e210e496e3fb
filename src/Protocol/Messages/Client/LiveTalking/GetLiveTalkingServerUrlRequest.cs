/*
 * Holds three live-talk message types. The first requests the live-talk server address and carries
 * no fields. The second is the result, carrying that address as a string. The third,
 * LiveTalkingHeartRateRequest, carries an account id and a chat table id. Each has a building
 * constructor that adds tagged elements and a Convert that returns null unless the tag matches.
 * Here the Message-based constructors are public, so these types can also be built from a message
 * without Convert's tag check.
 */
using System;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Messages.Client.LiveTalking;

namespace Alsaren.miviVel.Protocol.Messages.Client.LiveTalking
{
    public class GetLiveTalkingServerUrlRequest : ClientRequestMessage
    {
        /// <summary>
        /// Only the tag identifies this request; no elements are added.
        /// </summary>
        public GetLiveTalkingServerUrlRequest() : base(LiveTalkingTags.GetLiveTalkingServerUrlRequest)
        {
        }

        public GetLiveTalkingServerUrlRequest(Message message) : base(message)
        {

        }

        public static GetLiveTalkingServerUrlRequest Convert(Message message)
        {
            return message.Tag != LiveTalkingTags.GetLiveTalkingServerUrlRequest ? null : new GetLiveTalkingServerUrlRequest(message);
        }
    }

    public class GetLiveTalkingServerUrlResult : DictionaryMessage
    {
        public string ServerUrl { get; }

        /// <summary>
        /// The address is kept both in the property and as a string element under
        /// LiveTalkingTags.ServerUrl, which the Message constructor reads back.
        /// </summary>
        public GetLiveTalkingServerUrlResult(string serverUrl) : base(LiveTalkingTags.GetLiveTalkingServerUrlResult)
        {
            ServerUrl = serverUrl;
            AddMessage(LiveTalkingTags.ServerUrl, new StringElement(serverUrl));
        }

        public GetLiveTalkingServerUrlResult(Message message) : base(message)
        {
            ServerUrl = GetElement<StringElement>(LiveTalkingTags.ServerUrl).Value;
        }

        public static GetLiveTalkingServerUrlResult Convert(Message message)
        {
            return message.Tag != LiveTalkingTags.GetLiveTalkingServerUrlResult ? null : new GetLiveTalkingServerUrlResult(message);
        }
    }

    /// <summary>
    /// This class has no access modifier, so it is internal to its assembly. It also derives from
    /// DictionaryMessage rather than from ClientRequestMessage like the other requests.
    /// </summary>
    class LiveTalkingHeartRateRequest : DictionaryMessage
    {
        public string AccountId { get; }

        public string ChatTableId { get; }

        public LiveTalkingHeartRateRequest(string accountId, string chatTableId) : base(LiveTalkingTags.LiveTalkingHeartRateRequest)
        {
            AccountId = accountId;
            ChatTableId = chatTableId;
            AddMessage(LiveTalkingTags.AccountId, new StringElement(accountId));
            AddMessage(LiveTalkingTags.ChatTableId, new StringElement(chatTableId));
        }

        public LiveTalkingHeartRateRequest(Message message) : base(message)
        {
            AccountId = GetElement<StringElement>(LiveTalkingTags.AccountId).Value;
            ChatTableId = GetElement<StringElement>(LiveTalkingTags.ChatTableId).Value;
        }

        public static LiveTalkingHeartRateRequest Convert(Message message)
        {
            return message.Tag != LiveTalkingTags.LiveTalkingHeartRateRequest ? null : new LiveTalkingHeartRateRequest(message);
        }
    }
}
