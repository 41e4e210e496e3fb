/*
 * Paged client query for a student's teaching terminal data, filtered by submission state and a
 * keyword. Values are written under their tags when built and read back by the private Message
 * constructor. Convert is the only way to read a received message. It returns null on a tag
 * mismatch, and it also catches any exception raised while reading, logs it and returns null.
 */
using System;
using Alsaren.IUS.Common.Log;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Teaching
{
    public class FindTeachingTerminalDatasRequest : ClientRequestMessage
    {
        /// <summary>
        /// StudentId and IsSubmitted have public setters, but changing them after construction does
        /// not update the elements already added to the message.
        /// </summary>
        public string StudentId { get; set; }

        public bool IsSubmitted { get; set; }

        public int PageIndex { get; }

        public int PageSize { get; }

        public string Keyword { get; }

        public FindTeachingTerminalDatasRequest(string studentId, bool isSubmitted, int pageIndex, int pageSize, string keyword)
            : base(TeachingTags.FindTeachingTerminalDatasRequest)
        {
            StudentId = studentId;
            IsSubmitted = isSubmitted;
            PageIndex = pageIndex;
            PageSize = pageSize;
            Keyword = keyword;
            AddMessage(TeachingTags.StudentId, new StringElement(StudentId));
            AddMessage(TeachingTags.IsSubmitted, new BoolElement(IsSubmitted));
            AddMessage(TeachingTags.PageIndex, new IntegerElement(pageIndex));
            AddMessage(TeachingTags.PageSize, new IntegerElement(pageSize));
            AddMessage(TeachingTags.Keyword, new StringElement(keyword));
        }

        private FindTeachingTerminalDatasRequest(Message message)
            : base(message)
        {
            StudentId = GetElement<StringElement>(TeachingTags.StudentId).Value;
            IsSubmitted = GetElement<BoolElement>(TeachingTags.IsSubmitted).Value;
            PageIndex = GetElement<IntegerElement>(TeachingTags.PageIndex).Value;
            PageSize = GetElement<IntegerElement>(TeachingTags.PageSize).Value;
            Keyword = GetElement<StringElement>(TeachingTags.Keyword).Value;
        }

        public static FindTeachingTerminalDatasRequest Convert(Message message)
        {
            // The try block also covers the reading constructor, so any exception it raises is
            // logged below and turned into null.
            try
            {
                if (message.Tag != TeachingTags.FindTeachingTerminalDatasRequest)
                    return null;

                return new FindTeachingTerminalDatasRequest(message);
            }
            catch (Exception e)
            {
                Logger.WriteLineError($"The message is not a {nameof(FindTeachingTerminalDatasRequest)}, error:{e}");
            }
            return null;
        }
    }
}
