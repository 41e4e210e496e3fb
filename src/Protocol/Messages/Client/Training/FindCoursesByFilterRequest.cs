/*
 * Asks for one page of courses for a member, narrowed by a keyword and a set of CourseFilter
 * values. The constructor sets each property and at once adds it as a tagged element. The filters
 * go into a ListElement where each entry is an IntegerElement under TrainingTags.CourseFilter. The
 * public Message constructor, or Convert, reads everything back by casting each entry to
 * IntegerElement and then to CourseFilter.
 */
namespace Alsaren.miviVel.Protocol.Messages.Client.Training
{
    using System.Collections.Generic;
    using System.Linq;
    using Alsaren.IUS.Common.Transfer;
    using Alsaren.miviVel.Protocol.Infrastructures;

    internal class FindCoursesByFilterRequest : ClientRequestMessage
    {
        public string MemberId { get; }
        public int PageIndex { get; }
        public int PageSize { get; }
        public string KeyWord { get; }
        public IReadOnlyList<CourseFilter> CourseFilters { get; }

        public FindCoursesByFilterRequest(string memberId, int pageIndex, int pageSize, string keyWord, IEnumerable<CourseFilter> courseFilters)
            : base(TrainingTags.FindCoursesByFilterRequest)
        {
            MemberId = memberId;
            AddMessage(TrainingTags.MemberId, new StringElement(MemberId));

            PageIndex = pageIndex;
            AddMessage(TrainingTags.PageIndex, new IntegerElement(PageIndex));

            PageSize = pageSize;
            AddMessage(TrainingTags.PageSize, new IntegerElement(PageSize));

            KeyWord = keyWord;
            AddMessage(TrainingTags.KeyWord, new StringElement(KeyWord));

            // For two filters A and B, CourseFilters holds A and B, and the list element gets two
            // IntegerElements holding (int)A and (int)B.
            CourseFilters = new List<CourseFilter>(courseFilters);
            ListElement listElement = new ListElement();
            foreach (var courseFilter in courseFilters)
            {
                listElement.AddMessage(TrainingTags.CourseFilter, new IntegerElement((int)courseFilter));
            }
            AddMessage(TrainingTags.CourseFilters, listElement);
        }

        public FindCoursesByFilterRequest(Message message)
            : base(message)
        {
            MemberId = GetElement<StringElement>(TrainingTags.MemberId).Value;
            PageIndex = GetElement<IntegerElement>(TrainingTags.PageIndex).Value;
            PageSize = GetElement<IntegerElement>(TrainingTags.PageSize).Value;
            KeyWord = GetElement<StringElement>(TrainingTags.KeyWord).Value;
            // The cast to IntegerElement throws InvalidCastException if an entry holds another
            // element type. The int is then cast to CourseFilter whether or not it names a member.
            CourseFilters = new List<CourseFilter>(GetElement<ListElement>(TrainingTags.CourseFilters).Value.Select((v) => { return (CourseFilter)((IntegerElement)v.Element).Value; }));
        }

        public new static FindCoursesByFilterRequest Convert(Message message)
        {
            if (message.Tag != TrainingTags.FindCoursesByFilterRequest)
                return null;
            return new FindCoursesByFilterRequest(message);
        }
    }
}
