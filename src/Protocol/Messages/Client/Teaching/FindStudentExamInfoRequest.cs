/*
 * Paged client query for one student's exam information in a class, filtered by submission state
 * and a keyword. The constructor writes the six values under their tags, with the page numbers as
 * IntegerElement. The Message constructor reads the same tags back, and Convert guards it with a
 * tag check that returns null on a mismatch.
 */
using Alsaren.IUS.Common.Transfer;

#pragma warning disable 1591

namespace Alsaren.miviVel.Protocol.Messages.Client.Teaching
{
    public class FindStudentExamInfoRequest : ClientRequestMessage
    {
        public string StudentId { get; }

        public string ClassId { get; }

        public bool IsSubmitted { get; }

        /// <summary>
        /// No range check is made on PageIndex or PageSize here; whatever is passed is sent
        /// unchanged.
        /// </summary>
        public int PageIndex { get; }

        public int PageSize { get; }

        public string Keyword { get; }

        public FindStudentExamInfoRequest(string studentId, string classId, bool isSubmitted, int pageIndex, int pageSize, string keyword)
            : base(TeachingTags.FindStudentExamInfoRequest)
        {
            StudentId = studentId;
            ClassId = classId;
            IsSubmitted = isSubmitted;
            PageIndex = pageIndex;
            PageSize = pageSize;
            Keyword = keyword;

            AddMessage(TeachingTags.StudentId, new StringElement(StudentId));
            AddMessage(TeachingTags.ClassId, new StringElement(ClassId));
            AddMessage(TeachingTags.IsSubmitted, new BoolElement(IsSubmitted));
            AddMessage(TeachingTags.PageIndex, new IntegerElement(pageIndex));
            AddMessage(TeachingTags.PageSize, new IntegerElement(pageSize));
            // The keyword is wrapped as given, so no empty-string substitution is made for null
            // here.
            AddMessage(TeachingTags.Keyword, new StringElement(keyword));
        }

        /// <summary>
        /// Public and without a tag check; use Convert when the message type is not yet known.
        /// </summary>
        public FindStudentExamInfoRequest(Message message)
            : base(message)
        {
            StudentId = GetElement<StringElement>(TeachingTags.StudentId).Value;
            ClassId = GetElement<StringElement>(TeachingTags.ClassId).Value;
            IsSubmitted = GetElement<BoolElement>(TeachingTags.IsSubmitted).Value;
            PageIndex = GetElement<IntegerElement>(TeachingTags.PageIndex).Value;
            PageSize = GetElement<IntegerElement>(TeachingTags.PageSize).Value;
            Keyword = GetElement<StringElement>(TeachingTags.Keyword).Value;
        }

        public static FindStudentExamInfoRequest Convert(Message message)
        {
            if (message.Tag != TeachingTags.FindStudentExamInfoRequest)
                return null;

            return new FindStudentExamInfoRequest(message);
        }
    }
}
