/*
 * Builds and parses the tagged messages for attaching terminals to accounts, adding terminals
 * under an existing or a new organization, editing a terminal's description or cover, and
 * searching organizations. Each type has two paths. The value constructor stores its arguments in
 * read-only properties and writes each one as an element keyed by an AssignTerminalTags entry. The
 * Message constructor reads the same keys back into the same properties. A Convert method checks
 * the incoming tag first and returns null on a mismatch, so a receiver can try several types in
 * turn. The keys and element types written on one side must match the ones read on the other.
 */
using Alsaren.IUS.Common.Log;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Infrastructures;
using Alsaren.miviVel.Protocol.Messages.Client.AssignTerminal;

namespace Alsaren.miviVel.Protocol.Messages.Client.AssignTermianl
{
	#region class AssignUserTerminalByUniqueIdRequest

	/// <summary>
	/// Asks to attach the terminal with a given unique id to an account. It derives from
	/// DictionaryMessage, while the Request2 variant below derives from ClientRequestMessage and
	/// carries its own message tag.
	/// </summary>
	internal class AssignUserTerminalByUniqueIdRequest : DictionaryMessage
	{
		public string AccountId { get; }
		public string TerminalUniqueId { get; }

		/// <summary>
		/// Each argument is kept both as a property and as a string element, so a built message can
		/// be read locally through the properties and also serialized. Null values are passed to
		/// StringElement unchanged.
		/// </summary>
		public AssignUserTerminalByUniqueIdRequest(string accountId, string terminalUniqueId)
			: base(AssignTerminalTags.AssignUserTerminalByUniqueIdRequest)
		{
			this.AccountId = accountId;
			this.TerminalUniqueId = terminalUniqueId;

			this.AddMessage(AssignTerminalTags.AccountId, new StringElement(accountId));
			this.AddMessage(AssignTerminalTags.TerminalUniqueId, new StringElement(terminalUniqueId));
		}

		/// <summary>
		/// This constructor is public, so a caller can parse a Message without the tag check in
		/// Convert. Keep it paired with Convert unless the tag is already known.
		/// </summary>
		public AssignUserTerminalByUniqueIdRequest(Message message)
			: base(message)
		{
			this.AccountId = this.GetElement<StringElement>(AssignTerminalTags.AccountId).Value;
			this.TerminalUniqueId = this.GetElement<StringElement>(AssignTerminalTags.TerminalUniqueId).Value;
		}

		/// <summary>
		/// Returns null instead of throwing when the tag differs, so callers can probe one Convert
		/// after another. A null message throws here, because Tag is read without a guard.
		/// </summary>
		public static AssignUserTerminalByUniqueIdRequest Convert(Message message)
		{
			if (message.Tag != AssignTerminalTags.AssignUserTerminalByUniqueIdRequest)
			{
				return null;
			}

			return new AssignUserTerminalByUniqueIdRequest(message);
		}
	}

	#endregion
	#region class AssignUserTerminalByUniqueIdResult

	/// <summary>
	/// Reply to the by-unique-id request. It carries an outcome code and, when there is one, the
	/// terminal's details as a nested message.
	/// </summary>
	public class AssignUserTerminalByUniqueIdResult : DictionaryMessage
	{
		public AssignResult AssignResult { get; }
		public TerminalMessage TerminalMessage { get; }
		public AssignUserTerminalByUniqueIdResult(AssignResult assignResult, TerminalMessage terminalMessage)
			: base(AssignTerminalTags.AssignUserTerminalByUniqueIdResult)
		{
			this.AssignResult = assignResult;
			this.TerminalMessage = terminalMessage;

			// The enum travels as its integer value. The parse constructor casts it back, so the
			// numeric values of AssignResult must stay the same on both ends.
			this.AddMessage(AssignTerminalTags.AssignResult, new IntegerElement((int)assignResult));
			// A null terminal simply leaves the nested message out. The parse side detects this
			// with HasTag and leaves TerminalMessage null.
			if (terminalMessage != null)
			{
				// The terminal is added without an explicit key. The parse side looks it up under
				// AssignTerminalTags.TerminalMessage, so the nested message must carry that tag to
				// be found again.
				this.AddMessage(terminalMessage);
			}
		}

		public AssignUserTerminalByUniqueIdResult(Message message)
			: base(message)
		{
			// In C#, an integer cast to an enum is not range-checked. A value that AssignResult
			// does not define arrives unchanged and will match no named case.
			this.AssignResult = (AssignResult)this.GetElement<IntegerElement>(AssignTerminalTags.AssignResult).Value;

			// Optional entry: the terminal is parsed only when present, so an outcome without
			// terminal details parses to a null TerminalMessage.
			if (this.HasTag(AssignTerminalTags.TerminalMessage))
			{
				this.TerminalMessage = TerminalMessage.Convert(this.GetMessage(AssignTerminalTags.TerminalMessage));
			}
		}

		public static AssignUserTerminalByUniqueIdResult Convert(Message message)
		{
			if (message.Tag != AssignTerminalTags.AssignUserTerminalByUniqueIdResult)
			{
				return null;
			}

			return new AssignUserTerminalByUniqueIdResult(message);
		}
	}
	#endregion
	#region class AssignUserTerminalByUniqueIdRequest2

	/// <summary>
	/// Same fields and keys as AssignUserTerminalByUniqueIdRequest, but under its own message tag
	/// and based on ClientRequestMessage. Each Convert matches only its own tag, so the two never
	/// parse each other's messages.
	/// </summary>
	internal class AssignUserTerminalByUniqueIdRequest2 : ClientRequestMessage
	{
		public string AccountId { get; }
		public string TerminalUniqueId { get; }

		public AssignUserTerminalByUniqueIdRequest2(string accountId, string terminalUniqueId)
			: base(AssignTerminalTags.AssignUserTerminalByUniqueIdRequest2)
		{
			AccountId = accountId;
			TerminalUniqueId = terminalUniqueId;

			AddMessage(AssignTerminalTags.AccountId, new StringElement(accountId));
			AddMessage(AssignTerminalTags.TerminalUniqueId, new StringElement(terminalUniqueId));
		}

		public AssignUserTerminalByUniqueIdRequest2(Message message)
			: base(message)
		{
			AccountId = GetElement<StringElement>(AssignTerminalTags.AccountId).Value;
			TerminalUniqueId = GetElement<StringElement>(AssignTerminalTags.TerminalUniqueId).Value;
		}

		public static AssignUserTerminalByUniqueIdRequest2 Convert(Message message)
		{
			if (message.Tag != AssignTerminalTags.AssignUserTerminalByUniqueIdRequest2)
			{
				return null;
			}

			return new AssignUserTerminalByUniqueIdRequest2(message);
		}
	}

	#endregion
	#region class AssignUserTerminalByUniqueIdResult2

	/// <summary>
	/// Reply to Request2. It adds CanEditInfo to the outcome and optional terminal carried by the
	/// first result type.
	/// </summary>
	public class AssignUserTerminalByUniqueIdResult2 : DictionaryMessage
	{
		public AssignResult AssignResult { get; }
		public TerminalMessage TerminalMessage { get; }
		public bool CanEditInfo { get; }

		public AssignUserTerminalByUniqueIdResult2(AssignResult assignResult, TerminalMessage terminalMessage, bool canEditInfo)
			: base(AssignTerminalTags.AssignUserTerminalByUniqueIdResult2)
		{
			AssignResult = assignResult;
			TerminalMessage = terminalMessage;
			AddMessage(AssignTerminalTags.AssignResult, new IntegerElement((int)assignResult));
			if (terminalMessage != null)
			{
				AddMessage(terminalMessage);
			}

			CanEditInfo = canEditInfo;
			// CanEditInfo is written every time, even when the terminal is omitted. The parse
			// constructor depends on this because it reads the flag without a HasTag check.
			AddMessage(AssignTerminalTags.CanEditInfo, new BoolElement(CanEditInfo));
		}

		public AssignUserTerminalByUniqueIdResult2(Message message)
			: base(message)
		{
			AssignResult = (AssignResult)GetElement<IntegerElement>(AssignTerminalTags.AssignResult).Value;
			if (HasTag(AssignTerminalTags.TerminalMessage))
			{
				TerminalMessage = TerminalMessage.Convert(GetMessage(AssignTerminalTags.TerminalMessage));
			}

			// Read unconditionally, unlike the terminal above. A message carrying this type's tag
			// must therefore include the CanEditInfo element.
			CanEditInfo = GetElement<BoolElement>(AssignTerminalTags.CanEditInfo).Value;
		}

		public static AssignUserTerminalByUniqueIdResult2 Convert(Message message)
		{
			if (message.Tag != AssignTerminalTags.AssignUserTerminalByUniqueIdResult2)
			{
				return null;
			}

			return new AssignUserTerminalByUniqueIdResult2(message);
		}
	}
	#endregion

	#region class AddTerminalWithOrganizationIdRequest

	/// <summary>
	/// Asks to add a new terminal under an organization identified by id. It carries the terminal's
	/// name, model, password, description, file token and two flags.
	/// </summary>
	internal class AddTerminalWithOrganizationIdRequest : ClientRequestMessage
	{
		public string AccountId { get; }
		public string TerminalName { get; }
		public string TerminalModel { get; }
		public string TerminalPassword { get; }
		public string OrganizationId { get; }
		public string Description { get; }
		public string FileToken { get; }
		public bool IsLive { get; }
		public bool IsRecommendedPoster { get; }

		public AddTerminalWithOrganizationIdRequest(string accountId, string terminalName, string terminalModel,
			string terminalPassword, string organizationId, string description, string fileToken,
			bool isLive, bool isRecommendedPoster)
			: base(AssignTerminalTags.AddTerminalWithOrganizationIdRequest)
		{
			AccountId = accountId;
			AddMessage(AssignTerminalTags.AccountId, new StringElement(accountId));

			TerminalName = terminalName;
			AddMessage(AssignTerminalTags.TerminalName, new StringElement(terminalName));

			TerminalModel = terminalModel;
			AddMessage(AssignTerminalTags.TerminalModel, new StringElement(terminalModel));

			TerminalPassword = terminalPassword;
			AddMessage(AssignTerminalTags.TerminalPassword, new StringElement(terminalPassword));

			OrganizationId = organizationId;
			AddMessage(AssignTerminalTags.OrganizationId, new StringElement(organizationId));

			Description = description;
			AddMessage(AssignTerminalTags.Description, new StringElement(description));

			FileToken = fileToken;
			AddMessage(AssignTerminalTags.FileToken, new StringElement(fileToken));

			IsLive = isLive;
			AddMessage(AssignTerminalTags.IsLive, new BoolElement(isLive));

			IsRecommendedPoster = isRecommendedPoster;
			AddMessage(AssignTerminalTags.IsRecommendedPoster, new BoolElement(isRecommendedPoster));
		}

		/// <summary>
		/// Private, so it can only be reached through Convert. Parsing therefore always runs after
		/// the tag check. Every one of the nine keys is read, with none treated as optional.
		/// </summary>
		private AddTerminalWithOrganizationIdRequest(Message message)
			: base(message)
		{
			AccountId = this.GetElement<StringElement>(AssignTerminalTags.AccountId).Value;
			TerminalName = this.GetElement<StringElement>(AssignTerminalTags.TerminalName).Value;
			TerminalModel = this.GetElement<StringElement>(AssignTerminalTags.TerminalModel).Value;
			TerminalPassword = this.GetElement<StringElement>(AssignTerminalTags.TerminalPassword).Value;
			OrganizationId = this.GetElement<StringElement>(AssignTerminalTags.OrganizationId).Value;
			Description = this.GetElement<StringElement>(AssignTerminalTags.Description).Value;
			FileToken = this.GetElement<StringElement>(AssignTerminalTags.FileToken).Value;
			IsLive = this.GetElement<BoolElement>(AssignTerminalTags.IsLive).Value;
			IsRecommendedPoster = this.GetElement<BoolElement>(AssignTerminalTags.IsRecommendedPoster).Value;
		}

		/// <summary>
		/// The tag check is the only guard. A matching message that lacks any of the nine elements
		/// fails inside the constructor, not here.
		/// </summary>
		public static AddTerminalWithOrganizationIdRequest Convert(Message message)
		{
			if (message.Tag != AssignTerminalTags.AddTerminalWithOrganizationIdRequest)
			{
				return null;
			}

			return new AddTerminalWithOrganizationIdRequest(message);
		}
	}
	#endregion
	#region class AddTerminalWithNewOrganizationRequest

	/// <summary>
	/// Like AddTerminalWithOrganizationIdRequest, but replaces the organization id with the details
	/// needed to create the organization. These are its name, description, country, province and
	/// city.
	/// </summary>
	internal class AddTerminalWithNewOrganizationRequest : ClientRequestMessage
	{
		public string AccountId { get; }
		public string TerminalName { get; }
		public string TerminalModel { get; }
		public string TerminalPassword { get; }
		public string OrganizationName { get; }
		public string OrganizationDescription { get; }
		public string CountryName { get; }
		public string ProvinceName { get; }
		public string CityName { get; }
		public string Description { get; }
		public string FileToken { get; }
		public bool IsLive { get; }
		public bool IsRecommendedPoster { get; }

		public AddTerminalWithNewOrganizationRequest(string accountId, string terminalName, string terminalModel,
			string terminalPassword, string organizationName, string organizationDescription,
			string countryName, string provinceName, string cityName,
			string description, string fileToken,
			bool isLive, bool isRecommendedPoster)
			: base(AssignTerminalTags.AddTerminalWithNewOrganizationRequest)
		{
			AccountId = accountId;
			AddMessage(AssignTerminalTags.AccountId, new StringElement(accountId));

			TerminalName = terminalName;
			AddMessage(AssignTerminalTags.TerminalName, new StringElement(terminalName));

			TerminalModel = terminalModel;
			AddMessage(AssignTerminalTags.TerminalModel, new StringElement(terminalModel));

			TerminalPassword = terminalPassword;
			AddMessage(AssignTerminalTags.TerminalPassword, new StringElement(terminalPassword));

			OrganizationName = organizationName;
			AddMessage(AssignTerminalTags.OrganizationName, new StringElement(organizationName));

			OrganizationDescription = organizationDescription;
			AddMessage(AssignTerminalTags.OrganizationDescription, new StringElement(organizationDescription));

			CountryName = countryName;
			// Passes the property rather than the parameter. It holds the same value only because
			// it was assigned on the line above, so this pair must stay in this order.
			AddMessage(AssignTerminalTags.CountryName, new StringElement(CountryName));

			ProvinceName = provinceName;
			AddMessage(AssignTerminalTags.ProvinceName, new StringElement(provinceName));

			CityName = cityName;
			AddMessage(AssignTerminalTags.CityName, new StringElement(cityName));

			Description = description;
			AddMessage(AssignTerminalTags.Description, new StringElement(description));

			FileToken = fileToken;
			AddMessage(AssignTerminalTags.FileToken, new StringElement(fileToken));

			IsLive = isLive;
			AddMessage(AssignTerminalTags.IsLive, new BoolElement(isLive));

			IsRecommendedPoster = isRecommendedPoster;
			AddMessage(AssignTerminalTags.IsRecommendedPoster, new BoolElement(isRecommendedPoster));
		}

		/// <summary>
		/// Reads all thirteen keys. The name and description of the organization use their own
		/// keys, separate from the terminal's Description key.
		/// </summary>
		private AddTerminalWithNewOrganizationRequest(Message message) : base(message)
		{
			AccountId = this.GetElement<StringElement>(AssignTerminalTags.AccountId).Value;
			TerminalName = this.GetElement<StringElement>(AssignTerminalTags.TerminalName).Value;
			TerminalModel = this.GetElement<StringElement>(AssignTerminalTags.TerminalModel).Value;
			TerminalPassword = this.GetElement<StringElement>(AssignTerminalTags.TerminalPassword).Value;
			OrganizationName = this.GetElement<StringElement>(AssignTerminalTags.OrganizationName).Value;
			OrganizationDescription = this.GetElement<StringElement>(AssignTerminalTags.OrganizationDescription).Value;
			CountryName = this.GetElement<StringElement>(AssignTerminalTags.CountryName).Value;
			ProvinceName = this.GetElement<StringElement>(AssignTerminalTags.ProvinceName).Value;
			CityName = this.GetElement<StringElement>(AssignTerminalTags.CityName).Value;
			Description = this.GetElement<StringElement>(AssignTerminalTags.Description).Value;
			FileToken = this.GetElement<StringElement>(AssignTerminalTags.FileToken).Value;
			IsLive = this.GetElement<BoolElement>(AssignTerminalTags.IsLive).Value;
			IsRecommendedPoster = this.GetElement<BoolElement>(AssignTerminalTags.IsRecommendedPoster).Value;
		}

		public static AddTerminalWithNewOrganizationRequest Convert(Message message)
		{
			if (message.Tag != AssignTerminalTags.AddTerminalWithNewOrganizationRequest)
			{
				return null;
			}

			return new AddTerminalWithNewOrganizationRequest(message);
		}
	}
	#endregion

	#region class DuplicatedNameResult

	/// <summary>
	/// Carries one error string. AssignTerminalTags.ErrorMessage serves both as this message's own
	/// tag and as the key of its only element.
	/// </summary>
	internal class DuplicatedNameResult : DictionaryMessage
	{
		/// <summary>
		/// A public mutable field, unlike the read-only properties elsewhere. The element is
		/// written once in the constructor, so assigning the field later does not change what the
		/// message carries.
		/// </summary>
		public string ErrorMessage;

		public DuplicatedNameResult(string errorMessage)
			: base(AssignTerminalTags.ErrorMessage)
		{
			ErrorMessage = errorMessage;
			AddMessage(AssignTerminalTags.ErrorMessage, new StringElement(errorMessage));
		}

		private DuplicatedNameResult(Message message)
			: base(message)
		{
			ErrorMessage = this.GetElement<StringElement>(AssignTerminalTags.ErrorMessage).Value;
		}

		/// <summary>
		/// Unlike the other Convert methods, this one is an instance method and is typed to return
		/// Message. A caller needs an existing instance and must cast the result to reach
		/// ErrorMessage.
		/// </summary>
		public Message Convert(Message message)
		{
			if (message.Tag != AssignTerminalTags.ErrorMessage)
			{
				return null;
			}

			return new DuplicatedNameResult(message);
		}
	}

	#endregion
	#region class DuplicatedOrganizationNameResult

	/// <summary>
	/// Carries no elements. The message tag alone conveys the outcome, so both constructors only
	/// pass the tag or message to the base.
	/// </summary>
	internal class DuplicatedOrganizationNameResult : DictionaryMessage
	{
		#region constructor

		public DuplicatedOrganizationNameResult()
			: base(AssignTerminalTags.DuplicatedOrganizationNameResult)
		{
		}

		private DuplicatedOrganizationNameResult(Message message)
			: base(message)
		{
		}

		#endregion
		#region convert

		/// <summary>
		/// Typed to return Message rather than the concrete class. Callers that test the result
		/// need only compare it with null.
		/// </summary>
		public static Message Convert(Message message)
		{
			if (message.Tag != AssignTerminalTags.DuplicatedOrganizationNameResult)
			{
				return null;
			}

			return new DuplicatedOrganizationNameResult(message);
		}

		#endregion
	}
	#endregion

	#region class ChangeTerminalInfoRequest

	/// <summary>
	/// Updates an existing terminal's description, cover file token and recommended-poster flag.
	/// The terminal is identified by TerminalId.
	/// </summary>
	internal class ChangeTerminalInfoRequest : ClientRequestMessage
	{
		public string Description { get; }
		public string FileToken { get; }
		public string TerminalId { get; }
		public bool IsRecommendedPoster { get; }

		public ChangeTerminalInfoRequest(string description, string fileToken, string terminalId, bool isRecommendedPoster)
			: base(AssignTerminalTags.ChangeTerminalInfoRequest)
		{
			this.Description = description;
			this.FileToken = fileToken;
			this.TerminalId = terminalId;
			this.IsRecommendedPoster = isRecommendedPoster;

			this.AddMessage(AssignTerminalTags.Description, new StringElement(description));
			this.AddMessage(AssignTerminalTags.FileToken, new StringElement(fileToken));
			this.AddMessage(AssignTerminalTags.TerminalId, new StringElement(terminalId));
			this.AddMessage(AssignTerminalTags.IsRecommendedPoster, new BoolElement(isRecommendedPoster));
		}

		private ChangeTerminalInfoRequest(Message message)
			: base(message)
		{
			this.Description = this.GetElement<StringElement>(AssignTerminalTags.Description).Value;
			this.FileToken = this.GetElement<StringElement>(AssignTerminalTags.FileToken).Value;
			this.TerminalId = this.GetElement<StringElement>(AssignTerminalTags.TerminalId).Value;
			this.IsRecommendedPoster = this.GetElement<BoolElement>(AssignTerminalTags.IsRecommendedPoster).Value;
		}

		public static ChangeTerminalInfoRequest Convert(Message message)
		{
			// The try block covers both the tag read and the parse. A null message or a failing
			// element read is logged and turned into null, not thrown.
			try
			{
				if (message.Tag != AssignTerminalTags.ChangeTerminalInfoRequest)
				{
					return null;
				}

				return new ChangeTerminalInfoRequest(message);
			}
			catch (System.Exception exception)
			{
				Logger.WriteLineError($"The message is not a {nameof(ChangeTerminalInfoRequest)}, error:{exception}");
			}

			// Reached only after a logged exception. Null from Convert therefore means either
			// "other tag", which is silent, or "could not parse", which is logged.
			return null;
		}
	}

	#endregion
	#region class ChangeTerminalCoverRequest

	/// <summary>
	/// A narrower variant of ChangeTerminalInfoRequest that omits the description. Note that the
	/// constructor takes the terminal id first, while the properties list the file token first.
	/// </summary>
	internal class ChangeTerminalCoverRequest : DictionaryMessage
	{
		public string FileToken { get; }
		public string TerminalId { get; }
		public bool IsRecommendedPoster { get; }

		public ChangeTerminalCoverRequest(string terminalId, string fileToken, bool isRecommendedPoster)
			: base(AssignTerminalTags.ChangeTerminalCoverRequest)
		{
			this.FileToken = fileToken;
			// Writes the property just assigned, so each assignment must come before its
			// AddMessage call.
			this.AddMessage(AssignTerminalTags.FileToken, new StringElement(this.FileToken));

			this.TerminalId = terminalId;
			this.AddMessage(AssignTerminalTags.TerminalId, new StringElement(this.TerminalId));
			this.IsRecommendedPoster = isRecommendedPoster;
			this.AddMessage(AssignTerminalTags.IsRecommendedPoster, new BoolElement(isRecommendedPoster));
		}

		private ChangeTerminalCoverRequest(Message message) : base(message)
		{
			this.FileToken = this.GetElement<StringElement>(AssignTerminalTags.FileToken).Value;
			this.TerminalId = this.GetElement<StringElement>(AssignTerminalTags.TerminalId).Value;
			this.IsRecommendedPoster = this.GetElement<BoolElement>(AssignTerminalTags.IsRecommendedPoster).Value;
		}

		/// <summary>
		/// Same error handling as ChangeTerminalInfoRequest.Convert: exceptions are logged with
		/// this type's name and reported to the caller as null.
		/// </summary>
		public static ChangeTerminalCoverRequest Convert(Message message)
		{
			try
			{
				if (message.Tag != AssignTerminalTags.ChangeTerminalCoverRequest)
				{
					return null;
				}

				return new ChangeTerminalCoverRequest(message);
			}
			catch (System.Exception exception)
			{
				Logger.WriteLineError($"The message is not a {nameof(ChangeTerminalCoverRequest)}, error:{exception}");
			}

			return null;
		}
	}
	#endregion

	#region class FindOrganizationByKeyWordRequest

	/// <summary>
	/// Organization search by a single keyword. The only element is the keyword string.
	/// </summary>
	internal class FindOrganizationByKeyWordRequest : DictionaryMessage
	{
		public string KeyWord { get; }

		public FindOrganizationByKeyWordRequest(string keyWord)
			: base(AssignTerminalTags.FindOrganizationByKeyWordRequest)
		{
			KeyWord = keyWord;
			AddMessage(AssignTerminalTags.KeyWord, new StringElement(keyWord));
		}

		/// <summary>
		/// Public, unlike the other request parsers, so it can be called directly without the tag
		/// check in Convert.
		/// </summary>
		public FindOrganizationByKeyWordRequest(Message message)
			: base(message)
		{
			KeyWord = this.GetElement<StringElement>(AssignTerminalTags.KeyWord).Value;
		}

		public static FindOrganizationByKeyWordRequest Convert(Message message)
		{
			if (message.Tag != AssignTerminalTags.FindOrganizationByKeyWordRequest)
			{
				return null;
			}

			return new FindOrganizationByKeyWordRequest(message);
		}
	}
	#endregion
	#region class FindOrganizationInfosRequest

	/// <summary>
	/// Organization search by location. Country, province and city are always sent, each as its own
	/// string element.
	/// </summary>
	internal class FindOrganizationInfosRequest : ClientRequestMessage
	{
		public string CountryName { get; }
		public string ProvinceName { get; }
		public string CityName { get; }

		public FindOrganizationInfosRequest(string countryName, string provinceName, string cityName) : base(AssignTerminalTags.FindOrganizationInfosRequest)
		{
			CountryName = countryName;
			// Like CountryName in AddTerminalWithNewOrganizationRequest, this reads the property
			// set just above. Keep the assignment first.
			AddMessage(AssignTerminalTags.CountryName, new StringElement(CountryName));

			ProvinceName = provinceName;
			AddMessage(AssignTerminalTags.ProvinceName, new StringElement(provinceName));

			CityName = cityName;
			AddMessage(AssignTerminalTags.CityName, new StringElement(cityName));
		}

		/// <summary>
		/// Reached only through Convert, so parsing always follows a successful tag check. All
		/// three location keys must be present.
		/// </summary>
		private FindOrganizationInfosRequest(Message message) : base(message)
		{
			this.CountryName = this.GetElement<StringElement>(AssignTerminalTags.CountryName).Value;
			this.ProvinceName = this.GetElement<StringElement>(AssignTerminalTags.ProvinceName).Value;
			this.CityName = this.GetElement<StringElement>(AssignTerminalTags.CityName).Value;
		}

		public static FindOrganizationInfosRequest Convert(Message message)
		{
			if (message.Tag != AssignTerminalTags.FindOrganizationInfosRequest)
			{
				return null;
			}

			return new FindOrganizationInfosRequest(message);
		}
	}

	#endregion
}
