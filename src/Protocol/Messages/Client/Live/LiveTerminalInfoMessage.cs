/*
 * Describes one terminal for a live-video listing: identity, description, creation time, deletion
 * and online flags, organization data, model, name, file token, creator and several live-related
 * flags. The long constructor copies every argument into its property and writes one element per
 * value: strings as StringElement, flags as BoolElement and CreateTime as DateTimeElement. The
 * private constructor reads all sixteen tags back. Convert calls it only after the tag check,
 * which is how FindTerminalsResult turns each list item into one of these or into null.
 */
namespace Alsaren.miviVel.Protocol.Messages.Client.Live
{
	using Alsaren.IUS.Common.Transfer;
	using System;

	public class LiveTerminalInfoMessage : DictionaryMessage
	{
		/// <summary>
		/// Id is the only property with a public setter. Its element is written once in the
		/// constructor from the argument, and the setter does not write to the message again.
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

		/// <summary>
		/// Sixteen positional parameters with runs of adjacent strings and bools, so swapping two
		/// arguments of the same type still compiles. Check the order against the assignments
		/// below.
		/// </summary>
		public LiveTerminalInfoMessage(
			string id, string description, DateTime createTime, bool isDeleted, bool terminalIsOnline,
			string organizationDescription, string terminalModel, string organizationId,
			string terminalName, string fileToken, string organizationName, string creatorUserId,
			bool supportLive, bool isRecommendedPoster, bool terminalLiveEnabled, bool cameraLiveEnabled) : base(LiveVideoTags.LiveTerminalInfoMessage)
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

			// Every tag written here is read back in the private constructor, so adding or
			// removing a field means changing both lists.
			AddMessage(LiveVideoTags.Id, new StringElement(Id));
			AddMessage(LiveVideoTags.Description, new StringElement(Description));
			// CreateTime goes into a DateTimeElement and is read back with the same element type,
			// so it is not turned into a string on the way.
			AddMessage(LiveVideoTags.CreateTime, new DateTimeElement(CreateTime));
			AddMessage(LiveVideoTags.IsDeleted, new BoolElement(IsDeleted));
			AddMessage(LiveVideoTags.TerminalIsOnline, new BoolElement(TerminalIsOnline));
			// The parameter and the property hold the same value at this point, so using
			// organizationDescription here gives the same element as using the property. The same
			// holds for the parameters used further down.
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
		}

		private LiveTerminalInfoMessage(Message message) : base(message)
		{
			Id = this.GetElement<StringElement>(LiveVideoTags.Id).Value;
			Description = this.GetElement<StringElement>(LiveVideoTags.Description).Value;
			CreateTime = this.GetElement<DateTimeElement>(LiveVideoTags.CreateTime).Value;
			IsDeleted = this.GetElement<BoolElement>(LiveVideoTags.IsDeleted).Value;
			TerminalIsOnline = this.GetElement<BoolElement>(LiveVideoTags.TerminalIsOnline).Value;
			OrganizationDescription = this.GetElement<StringElement>(LiveVideoTags.OrganizationDescription).Value;
			TerminalModel = this.GetElement<StringElement>(LiveVideoTags.TerminalModel).Value;
			OrganizationId = this.GetElement<StringElement>(LiveVideoTags.OrganizationId).Value;
			TerminalName = this.GetElement<StringElement>(LiveVideoTags.TerminalName).Value;
			FileToken = this.GetElement<StringElement>(LiveVideoTags.FileToken).Value;
			OrganizationName = this.GetElement<StringElement>(LiveVideoTags.OrganizationName).Value;
			CreatorUserId = this.GetElement<StringElement>(LiveVideoTags.CreatorUserId).Value;
			SupportLive = this.GetElement<BoolElement>(LiveVideoTags.SupportLive).Value;
			IsRecommendedPoster = this.GetElement<BoolElement>(LiveVideoTags.IsRecommendedPoster).Value;

			TerminalLiveEnabled = this.GetElement<BoolElement>(LiveVideoTags.TerminalLiveEnabled).Value;
			CameraLiveEnabled = this.GetElement<BoolElement>(LiveVideoTags.CameraLiveEnabled).Value;
		}

		public static LiveTerminalInfoMessage Convert(Message message)
		{
			if (message.Tag != LiveVideoTags.LiveTerminalInfoMessage)
				return null;

			return new LiveTerminalInfoMessage(message);
		}
	}
}
