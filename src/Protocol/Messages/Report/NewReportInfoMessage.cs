/*
 * Defines the message that carries a report's id, template, element values and preview images, and
 * the request that wraps such a report with a user id and a terminal record id. It also defines
 * the text and integer element value messages. Each type has a writing constructor that stores its
 * properties and mirrors them as tagged elements, a reading constructor that restores them from
 * the same tags, and a Convert that takes the reading path only when the message tag matches. The
 * update request nests the report message as a whole rather than flattening its fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Log;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Report
{
    /// <summary>
    /// Id and Template are stored as string elements, and the two collections as list elements
    /// whose items are the element and image messages themselves.
    /// </summary>
    public class NewReportInfoMessage : DictionaryMessage
    {
        #region Properties

        public string Id { get; }

        public string Template { get; }

        public IReadOnlyList<ReportElementMessage> ReportElementValues { get; }

        public IReadOnlyList<ReportImageInfoMessage> PreviewImages { get; }

        #endregion

        internal NewReportInfoMessage(string id, string template, IEnumerable<ReportElementMessage> reportElementValues, IEnumerable<ReportImageInfoMessage> images) 
            : base(ReportTags.NewReportInfo)
        {
            Id = id;
            AddMessage(ReportTags.ReportId, new StringElement(id));
            Template = template;
            AddMessage(ReportTags.Template, new StringElement(template));
            // The incoming sequence is materialized once, and the property gets its own copy, so
            // the list iterated below and the list exposed are separate objects.
            var reportElements = reportElementValues.ToList();
            ReportElementValues = reportElements.ToList();
            var listElement = new ListElement();

            foreach (var element in reportElements)
            {
                listElement.AddMessage(element);
            }

            AddMessage(ReportTags.ReportElementValueMessages, listElement);
            // Images follow the same pattern: ToList enumerates the argument once, and the loop
            // reads from the stored list.
            PreviewImages = images.ToList();
            var imageElement = new ListElement();

            foreach (var image in PreviewImages)
            {
                imageElement.AddMessage(image);
            }

            AddMessage(ReportTags.PreviewImages, imageElement);
        }

        public NewReportInfoMessage(Message message)
            : base(message)
        {
            Id = GetElement<StringElement>(ReportTags.ReportId).Value;
            Template = GetElement<StringElement>(ReportTags.Template).Value;
            // Each list entry is passed through ReportElementMessage.Convert; an empty list gives
            // an empty collection.
            ReportElementValues = GetElement<ListElement>(ReportTags.ReportElementValueMessages).Value.Select(ReportElementMessage.Convert).ToList();
            PreviewImages = GetElement<ListElement>(ReportTags.PreviewImages).Value.Select(ReportImageInfoMessage.Convert).ToList();
        }

        public new static NewReportInfoMessage Convert(Message message)
        {
            if (message.Tag == ReportTags.NewReportInfo)
            {
                return new NewReportInfoMessage(message);
            }

            return null;
        }
    }

    /// <summary>
    /// Sends a report together with the account and terminal record it belongs to; the user id is
    /// written under the RdAccountId tag.
    /// </summary>
    internal class NewUpdateReportRequest : DictionaryMessage
    {
        #region Properties

        public string UserId { get; }

        public string TerminalRecordId { get; }

        public NewReportInfoMessage ReportInfo { get; }

        #endregion

        public NewUpdateReportRequest(string userId, string terminalRecordId, NewReportInfoMessage reportInfo)
            : base(ReportTags.NewUpdateReport)
        {
            UserId = userId;
            TerminalRecordId = terminalRecordId;
            ReportInfo = reportInfo;

            AddMessage(ReportTags.RdAccountId, new StringElement(userId));
            AddMessage(ReportTags.TerminalRecordId, new StringElement(terminalRecordId));
            // The nested report keeps its own NewReportInfo tag, which is the tag the reading
            // constructor checks for.
            AddMessage(reportInfo);
        }

        public NewUpdateReportRequest(Message message)
            :base(message)
        {
            UserId = GetElement<StringElement>(ReportTags.RdAccountId).Value;
            TerminalRecordId = GetElement<StringElement>(ReportTags.TerminalRecordId).Value;

            // The report part is optional on read: without the NewReportInfo tag, ReportInfo stays
            // null instead of failing.
            if (HasTag(ReportTags.NewReportInfo))
            {
                ReportInfo = NewReportInfoMessage.Convert(GetMessage(ReportTags.NewReportInfo));
            }
        }

        public new static NewUpdateReportRequest Convert(Message message)
        {
            if (message.Tag == ReportTags.NewUpdateReport)
            {
                return new NewUpdateReportRequest(message);
            }

            return null;
        }
    }
    #region Other

    /// <summary>
    /// Common base for element value messages; it adds no state and only forwards the tag or the
    /// parsed message to DictionaryMessage.
    /// </summary>
    public abstract class ReportBaseElementValueMessage : DictionaryMessage
    {
        protected ReportBaseElementValueMessage(MessageTag tag)
            : base(tag)
        {
        }

        protected ReportBaseElementValueMessage(Message message)
            : base(message)
        {
        }
    }

    internal class ReportTextElementValueMessage : ReportBaseElementValueMessage
    {
        public string Text { get; }

        public ReportTextElementValueMessage(string text) 
            : base(ReportTags.ReportTextElementValueMessage)
        {
            Text = text;

            AddMessage(ReportTags.ReportTextElementValue, new StringElement(Text));
        }

        public ReportTextElementValueMessage(Message message) 
            : base(message)
        {
            Text = GetElement<StringElement>(ReportTags.ReportTextElementValue).Value;
        }

        /// <summary>
        /// Returns null for any other tag, including the integer value tag, so the two value kinds
        /// can be told apart by trying each Convert.
        /// </summary>
        public new static ReportTextElementValueMessage Convert(Message message)
        {
            if (message.Tag == ReportTags.ReportTextElementValueMessage)
            {
                return new ReportTextElementValueMessage(message);
            }

            return null;
        }
    }

    internal class ReportIntegerElementValueMessage : ReportBaseElementValueMessage
    {
        public int Value { get; }

        public ReportIntegerElementValueMessage(int value)
            : base(ReportTags.ReportIntegerElementValueMessage)
        {
            Value = value;

            AddMessage(ReportTags.ReportIntegerElementValue, new IntegerElement(Value));
        }

        public ReportIntegerElementValueMessage(Message message)
            : base(message)
        {
            Value = GetElement<IntegerElement>(ReportTags.ReportIntegerElementValue).Value;
        }

        /// <summary>
        /// Works like the text variant: only the ReportIntegerElementValueMessage tag is accepted,
        /// and any other tag gives null.
        /// </summary>
        public new static ReportIntegerElementValueMessage Convert(Message message)
        {
            if (message.Tag == ReportTags.ReportIntegerElementValueMessage)
            {
                return new ReportIntegerElementValueMessage(message);
            }

            return null;
        }
    }
    #endregion
}
