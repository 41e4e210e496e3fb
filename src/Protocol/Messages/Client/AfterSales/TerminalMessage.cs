/*
 * Carries one terminal's after-sales details: ID, name, description, state, organization, software
 * version, model, capability and serial number. The public constructor stores every value and
 * encodes each as its own element, with the state as an integer. The private constructor, reached
 * via Convert, reads them back by tag. The serial number is the only field the decoder treats as
 * optional.
 */
using System;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Protocol.Messages.Client.AfterSales {
	public class TerminalMessage : DictionaryMessage {
		public string Id { get; }
		public string Name { get; }
		public string Description { get; }
		public TerminalAfterSalesState TerminalState { get; }
		public string OrganizationDescription { get; }
		public string SoftwareVersion { get; }
		public string Model { get; }
		public string Capability { get; }
		public string SerialNumber { get; }

		/// <summary>
		/// serialNumber defaults to an empty string, so a message built here always carries a
		/// SerialNumber element.
		/// </summary>
		public TerminalMessage(string id, string name, string description, string organizationDescription, TerminalAfterSalesState terminalState, string softewareVersion, string model, string capability, string serialNumber = "") : base(AfterSalesTags.TerminalInfo) {
			Id = id;
			Name = name;
			Description = description;
			TerminalState = terminalState;
			OrganizationDescription = organizationDescription;
			SoftwareVersion = softewareVersion;
			Model = model;
			Capability = capability;
			SerialNumber = serialNumber;
			AddMessage(AfterSalesTags.TerminalId, new StringElement(id));
			AddMessage(AfterSalesTags.TerminalName, new StringElement(name));
			AddMessage(AfterSalesTags.Description, new StringElement(description));
			AddMessage(AfterSalesTags.TerminalState, new IntegerElement((int)terminalState));
			// organizationDescription is stored under the OrganizationName tag, and the decoder
			// reads the same tag, so both sides must keep this pairing.
			AddMessage(AfterSalesTags.OrganizationName, new StringElement(organizationDescription));
			AddMessage(AfterSalesTags.SoftwareVersion, new StringElement(softewareVersion));
			AddMessage(AfterSalesTags.TerminalModel, new StringElement(model));
			AddMessage(AfterSalesTags.Capability, new StringElement(capability));
			AddMessage(AfterSalesTags.SerialNumber, new StringElement(serialNumber));
		}

		private TerminalMessage(Message message) : base(message) {
			Id = GetElement<StringElement>(AfterSalesTags.TerminalId).Value;
			Name = GetElement<StringElement>(AfterSalesTags.TerminalName).Value;
			Description = GetElement<StringElement>(AfterSalesTags.Description).Value;
			// The cast keeps any integer, including values with no TerminalAfterSalesState member.
			TerminalState = (TerminalAfterSalesState) GetElement<IntegerElement>(AfterSalesTags.TerminalState).Value;
			OrganizationDescription = GetElement<StringElement>(AfterSalesTags.OrganizationName).Value;
			SoftwareVersion = GetElement<StringElement>(AfterSalesTags.SoftwareVersion).Value;
			Model = GetElement<StringElement>(AfterSalesTags.TerminalModel).Value;
			Capability = GetElement<StringElement>(AfterSalesTags.Capability).Value;
			// Messages without a serial number still decode; in that case SerialNumber stays null,
			// not empty.
			if (HasTag(AfterSalesTags.SerialNumber)) {
				SerialNumber = GetElement<StringElement>(AfterSalesTags.SerialNumber).Value;
			}
		}

		public static TerminalMessage Convert(Message message) {
			return message.Tag == AfterSalesTags.TerminalInfo ? new TerminalMessage(message) : null;
		}
	}
}
