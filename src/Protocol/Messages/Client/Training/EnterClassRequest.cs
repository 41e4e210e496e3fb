/*
 * Holds the course id and account id for entering a class. The public constructor writes both as
 * string elements, and the private constructor, reached only through Convert, reads them back by
 * the same tags.
 */
namespace Alsaren.miviVel.Protocol.Messages.Client.Training
{
    using Alsaren.IUS.Common.Transfer;

    /// <summary>
    /// 使用IUS Conversation API连接服务器时需要的相关信息
    /// </summary>
    internal class EnterClassRequest : ClientRequestMessage
    {
        public string CourseId { get; }

        public string AccountId { get; }

        public EnterClassRequest(string courseId, string accountId)
            : base(TrainingTags.EnterClassRequest)
        {
            CourseId = courseId;
            AccountId = accountId;

            // Each value is added under its own tag, and the Message constructor looks up those
            // exact tags, so a tag changed here must also be changed there.
            AddMessage(TrainingTags.CourseId, new StringElement(CourseId));
            AddMessage(TrainingTags.AccountId, new StringElement(AccountId));
        }

        private EnterClassRequest(Message message)
            : base(message)
        {
            CourseId = GetElement<StringElement>(TrainingTags.CourseId).Value;
            AccountId = GetElement<StringElement>(TrainingTags.AccountId).Value;
        }

        public new static EnterClassRequest Convert(Message message)
        {
            if (message.Tag != TrainingTags.EnterClassRequest)
                return null;

            return new EnterClassRequest(message);
        }
    }
}
