/*
 * Describes one terminal as a tagged message: identity, organization, model, creation time,
 * deletion and online flags, live-video switches and a serial number. The public constructor
 * stores each argument in a property, then adds a matching element under its LiveVideoTags key.
 * Convert checks the tag and hands the message to the private constructor, which reads the fields
 * back. Sixteen fields are read unconditionally; the serial number is read only when its tag is
 * present, so messages without that element still parse.
 */
using System;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Live
{
    public class TerminalInfoMessage : DictionaryMessage
    {
        /// <summary>
        /// Unlike the other properties, Id has a public setter. Assigning it after construction
        /// changes only this property, not the StringElement already added under LiveVideoTags.Id.
        /// </summary>
        public string Id { get; set; }

        public string Description { get; }

        public DateTime CreateTime { get; }

        public bool IsDeleted { get; }

        public bool TerminalIsOnline { get; }

        public string OrganizationDescription { get; }

        public string TerminalModel { get; }

        public string OrganizationId { get; }

        public string TerminalName { get; }

        public string FileToken { get; }

        public string OrganizationName { get; }

        public string CreatorUserId { get; }

        public bool SupportLive { get; }

        public bool IsRecommendedPoster { get; }

        public bool TerminalLiveEnabled { get; }

        public bool CameraLiveEnabled { get; }

        public string SerialNumber { get; }

        /// <summary>
        /// The last three parameters are optional. Both live switches default to false and the
        /// serial number to an empty string. A caller can pass only the first fourteen arguments
        /// and still get all seventeen elements written.
        /// </summary>
        public TerminalInfoMessage(string id, string description, DateTime createTime, bool isDeleted,
            bool terminalIsOnline, string organizationDescription, string terminalModel, string organizationId,
            string terminalName, string fileToken, string organizationName, string creatorUserId, bool supportLive,
            bool isRecommendedPoster, bool terminalLiveEnabled = false, bool cameraLiveEnabled = false, string serialNumber = "")
            : base(LiveVideoTags.TerminalInfoMessage)
        {
            Id = id;
            Description = description;
            CreateTime = createTime;
            IsDeleted = isDeleted;
            TerminalIsOnline = terminalIsOnline;
            OrganizationDescription = organizationDescription;
            TerminalModel = terminalModel;
            OrganizationId = organizationId;
            TerminalName = terminalName;
            FileToken = fileToken;
            OrganizationName = organizationName;
            CreatorUserId = creatorUserId;
            SupportLive = supportLive;
            IsRecommendedPoster = isRecommendedPoster;
            TerminalLiveEnabled = terminalLiveEnabled;
            CameraLiveEnabled = cameraLiveEnabled;
            SerialNumber = serialNumber;
            // Elements are added only after every property is set. Most take the property value
            // and a few take the parameter directly; at this point both hold the same value.
            AddMessage(LiveVideoTags.Id, new StringElement(Id));
            AddMessage(LiveVideoTags.Description, new StringElement(Description));
            // CreateTime is stored as a DateTimeElement rather than as text, and the parsing
            // constructor reads it back with the same element type.
            AddMessage(LiveVideoTags.CreateTime, new DateTimeElement(CreateTime));
            AddMessage(LiveVideoTags.IsDeleted, new BoolElement(IsDeleted));
            AddMessage(LiveVideoTags.TerminalIsOnline, new BoolElement(TerminalIsOnline));
            AddMessage(LiveVideoTags.OrganizationDescription, new StringElement(organizationDescription));
            AddMessage(LiveVideoTags.TerminalModel, new StringElement(TerminalModel));
            AddMessage(LiveVideoTags.OrganizationId, new StringElement(OrganizationId));
            AddMessage(LiveVideoTags.TerminalName, new StringElement(TerminalName));
            AddMessage(LiveVideoTags.FileToken, new StringElement(FileToken));
            AddMessage(LiveVideoTags.OrganizationName, new StringElement(OrganizationName));
            AddMessage(LiveVideoTags.CreatorUserId, new StringElement(CreatorUserId));
            AddMessage(LiveVideoTags.SupportLive, new BoolElement(SupportLive));
            AddMessage(LiveVideoTags.IsRecommendedPoster, new BoolElement(isRecommendedPoster));
            AddMessage(LiveVideoTags.TerminalLiveEnabled, new BoolElement(terminalLiveEnabled));
            AddMessage(LiveVideoTags.CameraLiveEnabled, new BoolElement(cameraLiveEnabled));
            AddMessage(LiveVideoTags.SerialNumber, new StringElement(serialNumber));
        }

        private TerminalInfoMessage(Message message) : base(message)
        {
            Id = GetElement<StringElement>(LiveVideoTags.Id).Value;
            Description = GetElement<StringElement>(LiveVideoTags.Description).Value;
            CreateTime = GetElement<DateTimeElement>(LiveVideoTags.CreateTime).Value;
            IsDeleted = GetElement<BoolElement>(LiveVideoTags.IsDeleted).Value;
            TerminalIsOnline = GetElement<BoolElement>(LiveVideoTags.TerminalIsOnline).Value;
            OrganizationDescription = GetElement<StringElement>(LiveVideoTags.OrganizationDescription).Value;
            TerminalModel = GetElement<StringElement>(LiveVideoTags.TerminalModel).Value;
            OrganizationId = GetElement<StringElement>(LiveVideoTags.OrganizationId).Value;
            TerminalName = GetElement<StringElement>(LiveVideoTags.TerminalName).Value;
            FileToken = GetElement<StringElement>(LiveVideoTags.FileToken).Value;
            OrganizationName = GetElement<StringElement>(LiveVideoTags.OrganizationName).Value;
            CreatorUserId = GetElement<StringElement>(LiveVideoTags.CreatorUserId).Value;
            SupportLive = GetElement<BoolElement>(LiveVideoTags.SupportLive).Value;
            IsRecommendedPoster = GetElement<BoolElement>(LiveVideoTags.IsRecommendedPoster).Value;
            TerminalLiveEnabled = GetElement<BoolElement>(LiveVideoTags.TerminalLiveEnabled).Value;
            CameraLiveEnabled = GetElement<BoolElement>(LiveVideoTags.CameraLiveEnabled).Value;
            // SerialNumber is the only optional field on the read side. When its tag is absent,
            // the property keeps the string default, null, not the empty string the public
            // constructor uses.
            if (HasTag(LiveVideoTags.SerialNumber))
            {
                SerialNumber = GetElement<StringElement>(LiveVideoTags.SerialNumber).Value;
            }
        }

        public static TerminalInfoMessage Convert(Message message)
        {
            // A message of another type yields null and never reaches the private constructor.
            return message.Tag != LiveVideoTags.TerminalInfoMessage ? null : new TerminalInfoMessage(message);
        }
    }
}
