/*
 * Sends a search string for course information under TrainingTags.SearchString, and the Message
 * constructor reads that same tag back into SearchStr. Convert returns that object only for a
 * matching message tag.
 */
namespace Alsaren.miviVel.Protocol.Messages.Client.Training
{
    using Alsaren.IUS.Common.Transfer;

    /// <summary>
    /// 按搜索字符串获取课程信息
    /// </summary>
    internal class GetCourseInfoRequest : ClientRequestMessage
    {
        public string SearchStr { get; }

        public GetCourseInfoRequest(string searchStr)
            : base(TrainingTags.GetCourseInfoRequest)
        {
            SearchStr = searchStr;
            // The parameter is added directly rather than the property, which holds the same
            // value.
            AddMessage(TrainingTags.SearchString, new StringElement(searchStr));
        }

        public GetCourseInfoRequest(Message message)
            : base(message)
        {
            SearchStr = GetElement<StringElement>(TrainingTags.SearchString).Value;
        }

        public new static GetCourseInfoRequest Convert(Message message)
        {
            if (message.Tag != TrainingTags.GetCourseInfoRequest)
                return null;

            return new GetCourseInfoRequest(message);
        }
    }
}
