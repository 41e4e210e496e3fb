/*
 * Defines TeachingTag, a MessageTag numbered and named after its TeachingTagId value.
 */
namespace Alsaren.miviVel.Protocol {
	using Alsaren.IUS.Common.Transfer;
	
	internal class TeachingTag : MessageTag {
		
		public TeachingTag(TeachingTagId id, TransferType type) : 
				base(((int)(id)), id.ToString(), type) {
		}
	}
}
