/*
 * Defines the share-protocol message tags: ShareTag builds a MessageTag from a ShareTagId, and
 * ShareTags holds one static tag per share field. The tags are created together by InitializeTags,
 * and every property reads null until it has run, so callers must invoke it before using any tag.
 */
namespace Alsaren.miviVel.Protocol {
	using Alsaren.IUS.Common.Transfer;
	
	internal class ShareTag : MessageTag {
		
		/// <summary>
		/// Passes the enum's integer value as the tag number and its member name as the tag name,
		/// so ShareTagId.Url yields (int)ShareTagId.Url with the name "Url".
		/// </summary>
		public ShareTag(ShareTagId id, TransferType type) : 
				base(((int)(id)), id.ToString(), type) {
		}
	}
	
	internal class ShareTags {
		
		private static bool _initialized;
		
		public static MessageTag ShareType { get; private set; }
		
		public static MessageTag PrimaryKey { get; private set; }
		
		public static MessageTag Language { get; private set; }
		
		public static MessageTag Url { get; private set; }
		
		public static MessageTag Title { get; private set; }
		
		public static MessageTag Text { get; private set; }
		
		public static MessageTag ImageUrl { get; private set; }
		
		public static MessageTag GetShareUrlRequest { get; private set; }
		
		public static MessageTag GetShareUrlSuccess { get; private set; }

		internal static void InitializeTags() {
			// Once the flag is set, later calls return without replacing the existing tag
			// instances.
			if (!_initialized) {
				ShareType = new ShareTag(ShareTagId.ShareType, TransferType.Integer);
				PrimaryKey = new ShareTag(ShareTagId.PrimaryKey, TransferType.String);
				Language = new ShareTag(ShareTagId.Language, TransferType.String);
				Url = new ShareTag(ShareTagId.Url, TransferType.String);
				Title = new ShareTag(ShareTagId.Title, TransferType.String);
				Text = new ShareTag(ShareTagId.Text, TransferType.String);
				ImageUrl = new ShareTag(ShareTagId.ImageUrl, TransferType.String);
				GetShareUrlRequest = new ShareTag(ShareTagId.GetShareUrlRequest, TransferType.Dictionary);
				GetShareUrlSuccess = new ShareTag(ShareTagId.GetShareUrlSuccess, TransferType.Dictionary);
				_initialized = true;
			}
		}
	}
}
