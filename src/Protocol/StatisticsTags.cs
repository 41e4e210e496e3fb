/*
 * Defines the statistics message tags: StatisticsTag turns a StatisticsTagId into a MessageTag,
 * and StatisticsTags exposes static tags created once by InitializeTags.
 */
namespace Alsaren.miviVel.Protocol {
	using Alsaren.IUS.Common.Transfer;
	
	
	internal class StatisticsTag : MessageTag {
		/// <summary>
		/// The tag number is the cast enum value and the tag name is the enum member's name.
		/// </summary>
		public StatisticsTag(StatisticsTagId id, TransferType type) : 
				base(((int)(id)), id.ToString(), type) {
		}
	}
	
	internal class StatisticsTags {
		
		private static bool _initialized;
		
		public static MessageTag CommonApiRequest { get; private set; }
		
		public static MessageTag StatisticsType { get; private set; }
		
		public static MessageTag StatisticsProject { get; private set; }
		
		public static MessageTag CommonApiResult { get; private set; }
		
		public static MessageTag StartTime { get; private set; }
		
		public static MessageTag EndTime { get; private set; }
		
		public static MessageTag Result { get; private set; }
		
		public static MessageTag ApiCode { get; private set; }
		
		public static MessageTag ResultCodeMessage { get; private set; }

		internal static void InitializeTags() {
			// Repeat calls do nothing once the flag is set, so each tag keeps the same instance.
			if (!_initialized) {
				// The two CommonApi tags are given the Dictionary transfer type, the two time tags
				// DateTime, and the remaining tags String.
				CommonApiRequest = new StatisticsTag(StatisticsTagId.CommonApiRequest, TransferType.Dictionary);
				CommonApiResult = new StatisticsTag(StatisticsTagId.CommonApiResult, TransferType.Dictionary);
				StatisticsType = new StatisticsTag(StatisticsTagId.StatisticsType, TransferType.String);
				StatisticsProject = new StatisticsTag(StatisticsTagId.StatisticsProject, TransferType.String);
				StartTime = new StatisticsTag(StatisticsTagId.StartTime, TransferType.DateTime);
				EndTime = new StatisticsTag(StatisticsTagId.EndTime, TransferType.DateTime);
				Result = new StatisticsTag(StatisticsTagId.Result, TransferType.String);
				_initialized = true;
			}
		}
	}
}
