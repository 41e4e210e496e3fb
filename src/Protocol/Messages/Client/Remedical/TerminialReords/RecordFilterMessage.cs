/*
 * Describes a record search filter: a date range, a filter type, a current-user flag, a keyword,
 * and lists of organization and terminal ids, all written under the RemedicalTags.RecordFilter
 * tag. The public constructor sets each property, writes the scalar values as elements, then
 * builds one ListElement per id list and derives the id properties from it. The private
 * constructor, used by Convert, reads every tag back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Protocol.Messages.Client.Remedical.TerminialReords
{
	internal class RecordFilterMessage : DictionaryMessage
	{
		/// <summary>
		/// Both list fields are assigned only by the building constructor; a message decoded
		/// through Convert leaves them null.
		/// </summary>
		readonly ListElement _organizationIdListElement;
		readonly ListElement _terminalIdListElement;

		/// <summary>
		/// Setters on this and the other scalar properties change only the property; the element
		/// written by the constructor keeps the original value.
		/// </summary>
		public RecordFilterType FilterType
		{
			get;
			set;
		}

		public string Keyword
		{
			get;
			set;
		}

		public bool IsFilterByCurrentUser
		{
			get;
			set;
		}

		public DateTime StartDateTime
		{
			get;
			set;
		}

		public DateTime EndDateTime
		{
			get;
			set;
		}

		public IReadOnlyList<string> TerminalIds
		{
			get;
		}

		public IReadOnlyList<string> OrganizationIds
		{
			get;
		}

		public RecordFilterMessage(DateTime startDateTime, DateTime endDateTime, IEnumerable<string> orgIds, IEnumerable<string> trmIds, bool isByCurrentUser, string keyword, RecordFilterType filterType)
			: base(RemedicalTags.RecordFilter)
		{
            StartDateTime = startDateTime;
            EndDateTime = endDateTime;
			FilterType = filterType;
            IsFilterByCurrentUser = isByCurrentUser;
            Keyword = keyword;

            AddMessage(RemedicalTags.StartDateTime, new DateTimeElement(startDateTime));
            AddMessage(RemedicalTags.EndDateTime, new DateTimeElement(endDateTime));
			// The filter type travels as its int value, so the numbering of RecordFilterType must
			// match on both ends.
			AddMessage(RemedicalTags.TerminalRecordFilterType, new IntegerElement((int)filterType));
            AddMessage(RemedicalTags.IsFilterByCurrentUser, new BoolElement(isByCurrentUser));
            AddMessage(RemedicalTags.Keyword, new StringElement(keyword));

            _organizationIdListElement = new ListElement();

            foreach (var orgId in orgIds)
            {
                // Every organization id becomes an entry tagged OrganizationId; orgIds and trmIds
                // must not be null, while empty sequences give empty lists and empty id
                // properties.
                _organizationIdListElement.AddMessage(RemedicalTags.OrganizationId, new StringElement(orgId));
            }

            OrganizationIds = new List<string>(_organizationIdListElement.Value.Select(x => ((StringElement)x.Element).Value).ToList());
			AddMessage(RemedicalTags.OrganizationIds, _organizationIdListElement);

			_terminalIdListElement = new ListElement();

            foreach (var trmId in trmIds)
            {
                _terminalIdListElement.AddMessage(RemedicalTags.TerminalId, new StringElement(trmId));
            }
            TerminalIds = new List<string>(_terminalIdListElement.Value.Select(x => ((StringElement)x.Element).Value).ToList());
			AddMessage(RemedicalTags.TerminalIds, _terminalIdListElement);
        }

		RecordFilterMessage(Message message) : base(message)
		{
			StartDateTime = GetElement<DateTimeElement>(RemedicalTags.StartDateTime).Value;
			EndDateTime = GetElement<DateTimeElement>(RemedicalTags.EndDateTime).Value;
            FilterType = (RecordFilterType)GetElement<IntegerElement>(RemedicalTags.TerminalRecordFilterType).Value;
            IsFilterByCurrentUser = GetElement<BoolElement>(RemedicalTags.IsFilterByCurrentUser).Value;
            Keyword = GetElement<StringElement>(RemedicalTags.Keyword).Value;
            // Ids are read by casting each entry's Element to StringElement, as in the building
            // constructor, and any other element type throws InvalidCastException.
            TerminalIds = new List<string>(GetElement<ListElement>(RemedicalTags.TerminalIds).Value.Select(x => ((StringElement)x.Element).Value).ToList());
            OrganizationIds = new List<string>(GetElement<ListElement>(RemedicalTags.OrganizationIds).Value.Select(x => ((StringElement)x.Element).Value).ToList());
        }

		public static RecordFilterMessage Convert(Message message)
		{
			return message.Tag != RemedicalTags.RecordFilter ? null : new RecordFilterMessage(message);
		}
	}
}
