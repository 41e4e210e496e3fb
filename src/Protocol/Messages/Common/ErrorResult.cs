/*
 * Builds and reads an error result that carries a fail code plus a text description, which
 * defaults to an empty string when none is given.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Common
{
	public class ErrorResult : ResultMessage
	{
		public string Description { get; }

		public ErrorResult(int failCode, string description = "")
			: base(failCode)
		{
			Description = description;

			var descriptionElement = new StringElement(description);

			AddMessage(CommonTags.Description, descriptionElement);
		}

		private ErrorResult(Message message)
			: base(message)
		{
			Description = GetElement<StringElement>(CommonTags.Description).Value;
		}

		/// <summary>
		/// Returns null rather than throwing when the result has no description tag, so callers
		/// test the result to tell an error from a plain result.
		/// </summary>
		public static ErrorResult From(ResultMessage rm)
		{
			if (rm.HasTag(CommonTags.Description))
				return new ErrorResult(rm);
			else
				return null;
		}
	}
}
