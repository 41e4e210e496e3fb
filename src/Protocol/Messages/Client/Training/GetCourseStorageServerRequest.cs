/*
 * Asks for the course storage server details with no payload: only the tag is sent. The private
 * Message constructor, reached through Convert after a tag check, has nothing to read.
 */
namespace Alsaren.miviVel.Protocol.Messages.Client.Training
{
    using Alsaren.IUS.Common.Transfer;

    /// <summary>
    /// 获取课程服务器相关信息
    /// </summary>
    internal class GetCourseStorageServerRequest : ClientRequestMessage
    {
        public GetCourseStorageServerRequest()
            : base(TrainingTags.GetCourseStorageServerRequest)
        { }

        GetCourseStorageServerRequest(Message message)
            : base(message)
        { }

        public new static GetCourseStorageServerRequest Convert(Message message)
        {
            if (message.Tag != TrainingTags.GetCourseStorageServerRequest)
                return null;

            return new GetCourseStorageServerRequest(message);
        }
    }
}
