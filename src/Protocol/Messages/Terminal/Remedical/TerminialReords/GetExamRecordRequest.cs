/*
 * Defines two requests for an exam record by id that differ only in their tags, GetExamRecord and
 * GetExamRecord1. Each writes and reads the id the same way and converts only messages with its
 * own tag.
 */
using System;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Terminal.Remedical.TerminialReords
{
    class GetExamRecordRequest : DictionaryMessage
    {
        public string ExamRecordId { get;}
        public GetExamRecordRequest(string examRecordId) : base(RemedicalTags.GetExamRecord)
        {
            ExamRecordId = examRecordId;
            // The exam record id is stored under the TerminalRecordId tag, not under a tag of its
            // own, and is read back from it.
            AddMessage(RemedicalTags.TerminalRecordId, new StringElement(examRecordId));
        }
        protected GetExamRecordRequest(Message message) : base(message)
        {
            ExamRecordId = GetElement<StringElement>(RemedicalTags.TerminalRecordId).Value;
        }
        public static new GetExamRecordRequest Convert(Message message)
        {
            return message.Tag == RemedicalTags.GetExamRecord?new GetExamRecordRequest(message):null;
        }

    }

    class GetExamRecord1Request : DictionaryMessage
    {
        public string ExamRecordId { get;}
        public GetExamRecord1Request(string examRecordId) : base(RemedicalTags.GetExamRecord1)
        {
            ExamRecordId = examRecordId;
            // Uses the same element tag for the id as GetExamRecordRequest, so only the message
            // tag tells the two apart.
            AddMessage(RemedicalTags.TerminalRecordId, new StringElement(examRecordId));
        }
        protected GetExamRecord1Request(Message message) : base(message)
        {
            ExamRecordId = GetElement<StringElement>(RemedicalTags.TerminalRecordId).Value;
        }
        public static new GetExamRecord1Request Convert(Message message)
        {
            return message.Tag == RemedicalTags.GetExamRecord1?new GetExamRecord1Request(message):null;
        }

    }
}
