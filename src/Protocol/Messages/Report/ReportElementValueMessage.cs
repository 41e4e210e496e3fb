/*
 * Defines the value payloads that a report element can carry: float, image bytes, date-time, file
 * reference, image list and string list. Each one is a dictionary message with its own outer tag.
 * A typed constructor stores the value under an inner tag, and a Message constructor reads it back
 * from that tag. Convert checks the outer tag and returns null when it does not match. The list
 * types nest other value messages inside a ListElement and convert each item back when read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.IO;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Report
{
	#region ValueMessage

	/// <summary>
	/// A single float stored as a FloatElement under ReportFloatElementValue.
	/// </summary>
	internal class ReportFloatElementValueMessage : ReportBaseElementValueMessage
	{
		public float Value { get; }

		public ReportFloatElementValueMessage(float value) : base(ReportTags.ReportFloatElementValueMessage)
		{
			Value = value;
			AddMessage(ReportTags.ReportFloatElementValue, new FloatElement(Value));
		}

		public ReportFloatElementValueMessage(Message message) : base(message)
		{
			Value = GetElement<FloatElement>(ReportTags.ReportFloatElementValue).Value;
		}

		public static ReportFloatElementValueMessage Convert(Message message)
		{
			if (message.Tag == ReportTags.ReportFloatElementValueMessage)
				return new ReportFloatElementValueMessage(message);
			return null;
		}
	}

	/// <summary>
	/// Raw image bytes, wrapped in a ByteBuffer when sent and taken back out through GetBytes when
	/// read.
	/// </summary>
	internal class ReportBufferImageElementValueMessage : ReportBaseElementValueMessage
	{
		public byte[] Value { get; }

		public ReportBufferImageElementValueMessage(byte[] value) :
			base(ReportTags.ReportBufferImageElementValueMessage)
		{
			Value = value;
			AddMessage(ReportTags.ReportBufferImageElementValue, new BufferElement(new ByteBuffer(value)));
		}

		public ReportBufferImageElementValueMessage(Message message) : base(message)
		{
			// The stored buffer's bytes become Value, and there is no HasTag guard, so the element
			// must be present.
			Value = GetElement<BufferElement>(ReportTags.ReportBufferImageElementValue).Value.GetBytes();
		}

		public static ReportBufferImageElementValueMessage Convert(Message message)
		{
			if (message.Tag == ReportTags.ReportBufferImageElementValueMessage)
				return new ReportBufferImageElementValueMessage(message);
			return null;
		}
	}

	internal class ReportDateTimeElementValueMessage : ReportBaseElementValueMessage
	{
		public DateTime Value { get; }

		public ReportDateTimeElementValueMessage(DateTime value) : base(ReportTags.ReportDateTimeElementValueMessage)
		{
			Value = value;
			AddMessage(ReportTags.ReportDateTimeElementValue, new DateTimeElement(value));
		}

		public ReportDateTimeElementValueMessage(Message message) : base(message)
		{
			Value = GetElement<DateTimeElement>(ReportTags.ReportDateTimeElementValue).Value;
		}

		public static ReportDateTimeElementValueMessage Convert(Message message)
		{
			if (message.Tag == ReportTags.ReportDateTimeElementValueMessage)
				return new ReportDateTimeElementValueMessage(message);
			return null;
		}
	}

	/// <summary>
	/// A file reference made of two strings, the file value and ExamDataId. Both are always written
	/// and both are read without a guard.
	/// </summary>
	internal class ReportFileElementValueMessage : ReportBaseElementValueMessage
	{
		public string Value { get; }
		public string ExamDataId { get; }

		public ReportFileElementValueMessage(string value, string examDataId) :
			base(ReportTags.ReportFileElementValueMessage)
		{
			Value = value;
			ExamDataId = examDataId;
			AddMessage(ReportTags.ReportFileElementValue, new StringElement(value));
			AddMessage(ReportTags.ExamDataId, new StringElement(examDataId));
		}

		public ReportFileElementValueMessage(Message message) : base(message)
		{
			Value = GetElement<StringElement>(ReportTags.ReportFileElementValue).Value;
			ExamDataId = GetElement<StringElement>(ReportTags.ExamDataId).Value;
		}

		public static ReportFileElementValueMessage Convert(Message message)
		{
			if (message.Tag == ReportTags.ReportFileElementValueMessage)
				return new ReportFileElementValueMessage(message);
			return null;
		}
	}

	internal class ReportImageListElementValueMessage : ReportBaseElementValueMessage
	{
		public IReadOnlyList<ReportFileElementValueMessage> Value { get; }

		public ReportImageListElementValueMessage(IEnumerable<ReportFileElementValueMessage> value) :
			base(ReportTags.ReportImageListElementValueMessage)
		{
			// The sequence is materialized once, so a lazy enumerable is enumerated only a single
			// time for both Value and the list element.
			var list = value.ToList();
			// Value gets its own second List, distinct from the one iterated below. In the
			// string-list class, by contrast, Value is the same list that gets iterated.
			Value = list.ToList();
			var listElement = new ListElement();
			foreach (var p in list)
			{
				listElement.AddMessage(p);
			}
			AddMessage(ReportTags.ReportImageListMessages, listElement);
		}

		public ReportImageListElementValueMessage(Message message) : base(message)
		{
			// Each list item is run through ReportFileElementValueMessage.Convert. An item whose
			// tag is not ReportFileElementValueMessage therefore becomes a null entry in Value
			// instead of being skipped, so the count always matches the stored list.
			Value =
				new List<ReportFileElementValueMessage>(
					GetElement<ListElement>(ReportTags.ReportImageListMessages)
						.Value.Select(ReportFileElementValueMessage.Convert)
						.ToList());
		}

		public static ReportImageListElementValueMessage Convert(Message message)
		{
			if (message.Tag == ReportTags.ReportImageListElementValueMessage)
				return new ReportImageListElementValueMessage(message);
			return null;
		}
	}

	internal class ReportStringListElementValueMessage : ReportBaseElementValueMessage
	{
		public IReadOnlyList<ReportTextElementValueMessage> Value { get; }

		public ReportStringListElementValueMessage(IEnumerable<ReportTextElementValueMessage> value) :
			base(ReportTags.ReportStringListElementValueMessage)
		{
			var list = value.ToList();
			Value = list;
			var listElement = new ListElement();
			foreach (var p in list)
			{
				listElement.AddMessage(p);
			}
			AddMessage(ReportTags.ReportStringListMessages, listElement);
		}

		/// <summary>
		/// This constructor is private, unlike the public ones on the sibling classes, so code
		/// outside this class can only build from a Message through Convert.
		/// </summary>
		private ReportStringListElementValueMessage(Message message) : base(message)
		{
			// As with the image list, any item that is not a text value message converts to null
			// and stays in the list as a null entry.
			Value =
				new List<ReportTextElementValueMessage>(
					GetElement<ListElement>(ReportTags.ReportStringListMessages)
						.Value.Select(ReportTextElementValueMessage.Convert)
						.ToList());
		}

		public static ReportStringListElementValueMessage Convert(Message message)
		{
			if (message.Tag == ReportTags.ReportStringListElementValueMessage)
				return new ReportStringListElementValueMessage(message);
			return null;
		}
	}

	#endregion
}
