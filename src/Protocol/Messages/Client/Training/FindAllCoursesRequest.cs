/*
 * Requests all courses with no payload: the message tag alone identifies it, so both constructors
 * only pass the tag or the received Message to the base.
 */
namespace Alsaren.miviVel.Protocol.Messages.Client.Training
{
    using Alsaren.IUS.Common.Transfer;

    /// <summary>
    /// 获取所有课程
    /// </summary>
    internal class FindAllCoursesRequest : DictionaryMessage
    {
        public FindAllCoursesRequest()
            : base(TrainingTags.FindAllCoursesRequest)
        {
        }

        public FindAllCoursesRequest(Message message)
            : base(message)
        {
        }

        public new static FindAllCoursesRequest Convert(Message message)
        {
            // Null means the message is of some other type.
            if (message.Tag != TrainingTags.FindAllCoursesRequest)
                return null;
            return new FindAllCoursesRequest(message);
        }
    }
}
