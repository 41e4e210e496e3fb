/*
 * Carries the details of one terminal: name, model, description, organization description, city,
 * province and whether it is online. The first constructor stores the values and writes six string
 * elements and one bool element under their tags. The second reads the same seven tags back from a
 * received message, and Convert checks the tag first and returns null on a mismatch.
 */
namespace Alsaren.miviVel.Protocol.Messages.Client.Live
{
	using Alsaren.IUS.Common.Transfer;

	internal class FindTerminalDetailResult : DictionaryMessage
	{
		public string TerminalName { get; }
		public string TerminalModel { get; }
		public string TerminalDescription { get; }
		public bool TerminalIsOnline { get; }
		public string OrganizationDescription { get; }
		public string CityName { get; }
		public string ProvinceName { get; }

		/// <summary>
		/// terminalIsOnline is the last parameter even though the property is declared fourth, so
		/// positional callers must follow this signature, not the property order.
		/// </summary>
		public FindTerminalDetailResult(
			string terminalName, string terminalModel, string terminalDescription,
			string organizationDescription, string cityName, string provinceName,
			bool terminalIsOnline)
			: base(LiveVideoTags.FindTerminalDetailResult)
		{
			TerminalName = terminalName;
			TerminalModel = terminalModel;
			TerminalDescription = terminalDescription;
			OrganizationDescription = organizationDescription;
			CityName = cityName;
			ProvinceName = provinceName;
			TerminalIsOnline = terminalIsOnline;

			// Each tag written here has a matching GetElement call in the reading constructor, so
			// adding a field means adding it in both places.
			AddMessage(LiveVideoTags.TerminalName, new StringElement(TerminalName));
			AddMessage(LiveVideoTags.TerminalModel, new StringElement(TerminalModel));
			AddMessage(LiveVideoTags.TerminalDescription, new StringElement(TerminalDescription));
			AddMessage(LiveVideoTags.OrganizationDescription, new StringElement(OrganizationDescription));
			AddMessage(LiveVideoTags.CityName, new StringElement(CityName));
			AddMessage(LiveVideoTags.ProvinceName, new StringElement(ProvinceName));
			AddMessage(LiveVideoTags.TerminalIsOnline, new BoolElement(TerminalIsOnline));
		}

		/// <summary>
		/// Public like the one in FindTerminalDetailRequest, so it can be called on any message,
		/// skipping Convert's tag check.
		/// </summary>
		public FindTerminalDetailResult(Message message) : base(message)
		{
			TerminalName = this.GetElement<StringElement>(LiveVideoTags.TerminalName).Value;
			TerminalModel = this.GetElement<StringElement>(LiveVideoTags.TerminalModel).Value;
			TerminalDescription = this.GetElement<StringElement>(LiveVideoTags.TerminalDescription).Value;
			OrganizationDescription = this.GetElement<StringElement>(LiveVideoTags.OrganizationDescription).Value;
			CityName = this.GetElement<StringElement>(LiveVideoTags.CityName).Value;
			ProvinceName = this.GetElement<StringElement>(LiveVideoTags.ProvinceName).Value;
			TerminalIsOnline = this.GetElement<BoolElement>(LiveVideoTags.TerminalIsOnline).Value;
		}

		public static FindTerminalDetailResult Convert(Message message)
		{
			if (message.Tag != LiveVideoTags.FindTerminalDetailResult)
				return null;

			return new FindTerminalDetailResult(message);
		}
	}
}
