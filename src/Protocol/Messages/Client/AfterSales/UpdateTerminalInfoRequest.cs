/*
 * Carries a terminal's id, software version, model and capability as four string elements under
 * the UpdateTerminalInfo tag. The public constructor sets all properties before writing elements
 * from the arguments. Convert returns null unless the tag matches, and the private constructor
 * reads the four tags back.
 */
using System;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.AfterSales
{
    internal class UpdateTerminalInfoRequest : ClientRequestMessage
    {
        public string TerminalId { get; }

        public string SoftwareVersion { get; }

        public string TerminalModel { get; }

        /// <summary>
        /// Capability is a single opaque string; nothing here interprets any structure inside it.
        /// </summary>
        public string Capability { get; }

        public UpdateTerminalInfoRequest(string terminalId,
            string softwareVersion,
            string terminalModel,
            string capability) : base(AfterSalesTags.UpdateTerminalInfo)
        {
            TerminalId = terminalId;
            SoftwareVersion = softwareVersion;
            TerminalModel = terminalModel;
            Capability = capability;

            AddMessage(AfterSalesTags.TerminalId, new StringElement(terminalId));
            AddMessage(AfterSalesTags.SoftwareVersion, new StringElement(softwareVersion));
            AddMessage(AfterSalesTags.TerminalModel, new StringElement(terminalModel));
            AddMessage(AfterSalesTags.Capability, new StringElement(capability));
        }

        private UpdateTerminalInfoRequest(Message message) : base(message)
        {
            // TerminalId uses the same AfterSalesTags.TerminalId element tag as
            // UpdateApiNotification, so the two messages share that element key and are told apart
            // only by their message tags.
            TerminalId = GetElement<StringElement>(AfterSalesTags.TerminalId).Value;
            SoftwareVersion = GetElement<StringElement>(AfterSalesTags.SoftwareVersion).Value;
            TerminalModel = GetElement<StringElement>(AfterSalesTags.TerminalModel).Value;
            Capability = GetElement<StringElement>(AfterSalesTags.Capability).Value;
        }

        public static UpdateTerminalInfoRequest Convert(Message message)
        {
            return message.Tag == AfterSalesTags.UpdateTerminalInfo
                ? new UpdateTerminalInfoRequest(message)
                : null;
        }
    }
}
