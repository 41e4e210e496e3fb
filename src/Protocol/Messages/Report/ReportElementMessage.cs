/*
 * Wraps one form element of a report as a tagged dictionary message, and converts between typed
 * objects and that message form in both directions. ReportElementMessage holds a
 * ReportElementTagMessage (id and name) and one value message as child messages. The typed
 * constructors add those children, and the Message constructors look them up again by tag. Each
 * Convert accepts a message only when its tag matches, and returns null otherwise.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Report
{
	#region ReportElementMessage

	/// <summary>
	/// 表示报告中的一个表单中的一个元素的对象
	/// </summary>
	public class ReportElementMessage : DictionaryMessage
	{
		/// <summary>
		/// 获取元素标记
		/// </summary>
		public ReportElementTagMessage ElementTag { get; }

		/// <summary>
		/// 获取元素值
		/// </summary>
		public ReportBaseElementValueMessage ElementValue { get; }

		/// <summary>
		/// 使用元素标记和元素值作为参数，初始化一个元素节点类的新实例
		/// </summary>
		/// <param name="elementTag">元素标记</param>
		/// <param name="elementValue">元素值</param>
		public ReportElementMessage(ReportElementTagMessage elementTag, ReportBaseElementValueMessage elementValue) :
			base(ReportTags.ReportElement)
		{
			// The tag child is always added. The value is then added only if it is one of the
			// eight concrete value types tested below. A null value matches none of them, so only
			// the tag is stored, and so does a value of any other subtype, which still lands in
			// ElementValue.
			ElementTag = elementTag;
			ElementValue = elementValue;
			AddMessage(ElementTag);
			// These checks are separate ifs, not else-ifs, so each cast is tried against the same
			// value in turn.
			var messageText = elementValue as ReportTextElementValueMessage;
			if (messageText != null)
			{
				AddMessage(messageText);
			}
			var messageDateTime = elementValue as ReportDateTimeElementValueMessage;
			if (messageDateTime != null)
			{
				AddMessage(messageDateTime);
			}
			var messageImage = elementValue as ReportBufferImageElementValueMessage;
			if (messageImage != null)
			{
				AddMessage(messageImage);
			}
			var messageInteger = elementValue as ReportIntegerElementValueMessage;
			if (messageInteger != null)
			{
				AddMessage(messageInteger);
			}
			var messageFloat = elementValue as ReportFloatElementValueMessage;
			if (messageFloat != null)
			{
				AddMessage(messageFloat);
			}
			var messageFile = elementValue as ReportFileElementValueMessage;
			if (messageFile != null)
			{
				AddMessage(messageFile);
			}
			var messageImageList = elementValue as ReportImageListElementValueMessage;
			if (messageImageList != null)
			{
				AddMessage(messageImageList);
			}
			var messageStringList = elementValue as ReportStringListElementValueMessage;
			if (messageStringList != null)
			{
				AddMessage(messageStringList);
			}
		}

		/// <summary>
		/// 使用一个消息作为参数，初始化一个元素节点类的新实例
		/// </summary>
		public ReportElementMessage(Message message) : base(message)
		{
			// If the tag child is missing, ElementTag stays null.
			if (HasTag(ReportTags.ReportElementTag))
				ElementTag = ReportElementTagMessage.Convert(GetMessage(ReportTags.ReportElementTag));

			// The value tags are checked in a fixed order, and each match overwrites ElementValue.
			// If a message carried both a text and a string-list value, the string-list one would
			// win because it is checked last. If no value tag is present, ElementValue stays null.
			if (HasTag(ReportTags.ReportTextElementValueMessage))
				ElementValue =
					ReportTextElementValueMessage.Convert(GetMessage(ReportTags.ReportTextElementValueMessage));
			if (HasTag(ReportTags.ReportDateTimeElementValueMessage))
				ElementValue =
					ReportDateTimeElementValueMessage.Convert(GetMessage(ReportTags.ReportDateTimeElementValueMessage));
			if (HasTag(ReportTags.ReportBufferImageElementValueMessage))
				ElementValue =
					ReportBufferImageElementValueMessage.Convert(GetMessage(
						ReportTags.ReportBufferImageElementValueMessage));
			if (HasTag(ReportTags.ReportFileElementValueMessage))
				ElementValue = ReportFileElementValueMessage.Convert(GetMessage(ReportTags.ReportFileElementValueMessage));
			if (HasTag(ReportTags.ReportFloatElementValueMessage))
				ElementValue =
					ReportFloatElementValueMessage.Convert(GetMessage(ReportTags.ReportFloatElementValueMessage));
			if (HasTag(ReportTags.ReportIntegerElementValueMessage))
				ElementValue =
					ReportIntegerElementValueMessage.Convert(GetMessage(ReportTags.ReportIntegerElementValueMessage));
			if (HasTag(ReportTags.ReportImageListElementValueMessage))
				ElementValue =
					ReportImageListElementValueMessage.Convert(GetMessage(ReportTags.ReportImageListElementValueMessage));
			if (HasTag(ReportTags.ReportStringListElementValueMessage))
				ElementValue =
					ReportStringListElementValueMessage.Convert(
						GetMessage(ReportTags.ReportStringListElementValueMessage));
		}

		/// <summary>
		/// 转换成一个元素节点类的新实例
		/// </summary>
		public static ReportElementMessage Convert(Message message)
		{
			// Only a message tagged ReportElement is wrapped, and any other tag gives null.
			// Callers must handle null.
			if (message.Tag == ReportTags.ReportElement)
				return new ReportElementMessage(message);
			return null;
		}
	}

	#endregion

	#region ElementTagMessage

	/// <summary>
	/// 表示一个存储报告中表单上的元素属性的类
	/// </summary>
	public class ReportElementTagMessage : DictionaryMessage
	{
		/// <summary>
		/// 表示该元素的id
		/// </summary>
		public string Id { get; }

		/// <summary>
		/// 表示该元素的name
		/// </summary>
		public string Name { get; }

		/// <summary>
		/// 使用id和name作为参数，初始化一个元素标签属性类的新实例
		/// </summary>
		public ReportElementTagMessage(string id, string name) : base(ReportTags.ReportElementTag)
		{
			// Both id and name are always written, even when null, and there is no optional
			// branch.
			Id = id;
			Name = name;
			AddMessage(ReportTags.ElementTagId, new StringElement(id));
			AddMessage(ReportTags.ElementTagName, new StringElement(name));
		}

		/// <summary>
		/// 使用消息参数，初始化一个报告元素标签属性类的新实例
		/// </summary>
		public ReportElementTagMessage(Message message) : base(message)
		{
			// Neither read has a HasTag guard, so both entries are expected to be present, as the
			// typed constructor guarantees.
			Id = GetElement<StringElement>(ReportTags.ElementTagId).Value;
			Name = GetElement<StringElement>(ReportTags.ElementTagName).Value;
		}

		/// <summary>
		/// 转换成一个元素标签属性类的新实例
		/// </summary>
		public static ReportElementTagMessage Convert(Message message)
		{
			// Returns null for any tag other than ReportElementTag.
			if (message.Tag == ReportTags.ReportElementTag)
				return new ReportElementTagMessage(message);
			return null;
		}
	}
	#endregion
}
