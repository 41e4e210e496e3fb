/*
 * Defines the find-device-by-name exchange and the terminal record it returns.
 * FindTerminalByNameRequest carries one name under TerminalName. FindTerminalByNameResult wraps a
 * single TerminalMessage: the sender nests the whole record with AddMessage, and the receiver
 * fetches the nested message by the TerminalMessage tag and passes it to TerminalMessage.Convert.
 * TerminalMessage flattens thirteen terminal and organization fields into typed elements and reads
 * them back with the same keys, so its writing list and reading list must change together.
 */
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Messages.Client.AssignTerminal;

namespace Alsaren.miviVel.Protocol.Messages.Client.AssignTerminal
{
    //查找设备 根据设备名称
    internal class FindTerminalByNameRequest : ClientRequestMessage
    {
        public string TerminalName { get; }

        /// <summary>
        /// Sender side: stores the name and writes it as the only element of the request.
        /// </summary>
        public FindTerminalByNameRequest(string terminalName) : base(AssignTerminalTags.FindTerminalByNameRequest)
        {
            this.TerminalName = terminalName;
            this.AddMessage(AssignTerminalTags.TerminalName, new StringElement(terminalName));
        }

        private FindTerminalByNameRequest(Message message) : base(message)
        {
            this.TerminalName = this.GetElement<StringElement>(AssignTerminalTags.TerminalName).Value;
        }

        /// <summary>
        /// Returns null for any tag other than FindTerminalByNameRequest, before any element is
        /// read.
        /// </summary>
        public static FindTerminalByNameRequest Convert(Message message)
        {
            if (message.Tag != AssignTerminalTags.FindTerminalByNameRequest)
            {
                return null;
            }

            return new FindTerminalByNameRequest(message);
        }
    }


    ///查找设备结果消息 
    internal class FindTerminalByNameResult : DictionaryMessage
    {
        /// <summary>
        /// Can be null after reading, because TerminalMessage.Convert returns null when the nested
        /// message's tag is not TerminalMessage.
        /// </summary>
        public TerminalMessage Termianl { get; }

        public FindTerminalByNameResult(TerminalMessage termianl) : base(AssignTerminalTags.FindTerminalByNameResult)
        {
            this.Termianl = termianl;
            // Nests the record without an explicit key. The reading constructor looks it up by
            // AssignTerminalTags.TerminalMessage, the tag that TerminalMessage's public
            // constructor passes to its base.
            this.AddMessage(termianl);
        }

        /// <summary>
        /// Rebuilds the record from the nested message instead of reading single elements of this
        /// message.
        /// </summary>
        private FindTerminalByNameResult(Message message) : base(message)
        {
            this.Termianl = TerminalMessage.Convert(GetMessage(AssignTerminalTags.TerminalMessage));
        } 

        public static FindTerminalByNameResult Convert(Message message)
        {
            if (message.Tag != AssignTerminalTags.FindTerminalByNameResult)
            {
                return null;
            }

            return new FindTerminalByNameResult(message);
        }
    }



    // 终端消息
    public class TerminalMessage : DictionaryMessage
    {
        /// <summary>
        /// Settable, unlike the other properties. The setter changes only this property and not the
        /// TerminalId element that the constructor has already written.
        /// </summary>
        public string Id { get; set; }
        public string Description { get; }
        public System.DateTime CreateTime { get; }
        public string Name { get; }
        public string SerialNumber { get; }
        public string Model { get; }
        public string OrganizationId { get; }
        public string OrganizationName { get; }
        public string OrganizationDescription { get; }
        public bool SupportLive { get; }
        public string FileToken { get; }
        public string CreatorUserId { get; }
        public bool IsRecommendedPoster { get; }

        /// <summary>
        /// Sets all thirteen properties first and then writes one element for each. Each element
        /// takes its value from the property or from the matching parameter; both hold the same
        /// value at that point.
        /// </summary>
        public TerminalMessage(string id, string description, System.DateTime createTime, string name, string serialNumber, string model, string organizationId, string organizationName,string organizationDescription, bool supportLive, string fileToken, string creatorUserId,bool isRecommendedPoster)
            : base(AssignTerminalTags.TerminalMessage)
        {
            this.Id = id;
            this.Description = description;
            this.CreateTime = createTime;
            this.Name = name;
            this.SerialNumber = serialNumber;
            this.Model = model;
            this.SupportLive = supportLive;
            this.FileToken = fileToken;
            this.OrganizationId = organizationId;
            this.OrganizationName = organizationName;
            this.OrganizationDescription = organizationDescription;
            this.CreatorUserId = creatorUserId;
            this.IsRecommendedPoster = isRecommendedPoster;
            this.OrganizationDescription = organizationDescription;

            // Key mapping to keep in step with the reading constructor: Id goes under TerminalId,
            // Name under TerminalName and Model under TerminalModel. The other fields use tags
            // with their own names.
            this.AddMessage(AssignTerminalTags.TerminalId, new StringElement(this.Id));
            this.AddMessage(AssignTerminalTags.Description, new StringElement(this.Description));
            // CreateTime travels as a DateTimeElement and the two flags as BoolElement; the reader
            // requests the same element types.
            this.AddMessage(AssignTerminalTags.CreateTime, new DateTimeElement(this.CreateTime));
            this.AddMessage(AssignTerminalTags.TerminalName, new StringElement(name));
            this.AddMessage(AssignTerminalTags.SerialNumber, new StringElement(this.SerialNumber));
            this.AddMessage(AssignTerminalTags.TerminalModel, new StringElement(this.Model));
            this.AddMessage(AssignTerminalTags.OrganizationId, new StringElement(organizationId));
            this.AddMessage(AssignTerminalTags.OrganizationName, new StringElement(organizationName));
            this.AddMessage(AssignTerminalTags.OrganizationDescription, new StringElement(organizationDescription));
            this.AddMessage(AssignTerminalTags.SupportLive, new BoolElement(supportLive));
            this.AddMessage(AssignTerminalTags.FileToken, new StringElement(fileToken));
            this.AddMessage(AssignTerminalTags.CreatorUserId, new StringElement(this.CreatorUserId));
            this.AddMessage(AssignTerminalTags.IsRecommendedPoster, new BoolElement(isRecommendedPoster));
        }

        /// <summary>
        /// Reads the thirteen elements back with the same keys and element types, so a received
        /// terminal message is expected to carry every one of them.
        /// </summary>
        private TerminalMessage(Message message)
        : base(message)
        {
            this.Id = this.GetElement<StringElement>(AssignTerminalTags.TerminalId).Value;
            this.Description = this.GetElement<StringElement>(AssignTerminalTags.Description).Value;
            this.CreateTime = this.GetElement<DateTimeElement>(AssignTerminalTags.CreateTime).Value;
            this.Name = this.GetElement<StringElement>(AssignTerminalTags.TerminalName).Value;
            this.SerialNumber = this.GetElement<StringElement>(AssignTerminalTags.SerialNumber).Value;
            this.Model = this.GetElement<StringElement>(AssignTerminalTags.TerminalModel).Value;
            this.OrganizationId = this.GetElement<StringElement>(AssignTerminalTags.OrganizationId).Value;
            this.OrganizationName = this.GetElement<StringElement>(AssignTerminalTags.OrganizationName).Value;
            this.OrganizationDescription = this.GetElement<StringElement>(AssignTerminalTags.OrganizationDescription).Value;
            this.SupportLive = this.GetElement<BoolElement>(AssignTerminalTags.SupportLive).Value;
            this.FileToken = this.GetElement<StringElement>(AssignTerminalTags.FileToken).Value;
            this.CreatorUserId = this.GetElement<StringElement>(AssignTerminalTags.CreatorUserId).Value;
            this.IsRecommendedPoster = this.GetElement<BoolElement>(AssignTerminalTags.IsRecommendedPoster).Value;
        }

        /// <summary>
        /// Also used by FindTerminalByNameResult on its nested message; a null return there leaves
        /// Termianl null.
        /// </summary>
        public static TerminalMessage Convert(Message message)
        {
            if (message.Tag != AssignTerminalTags.TerminalMessage)
            {
                return null;
            }
            return new TerminalMessage(message);
        }
    }

}
