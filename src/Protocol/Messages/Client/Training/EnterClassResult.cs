/*
 * Returns the conversation id, conversation name and master id when a class is entered. The three
 * string elements written by the public constructor are the ones the private Message constructor
 * reads back, and Convert uses that constructor only for a message tagged as this result.
 */
namespace Alsaren.miviVel.Protocol.Messages.Client.Training
{
    using Alsaren.IUS.Common.Transfer;
    using System;

    /// <summary>
    /// 在进入课程时学生端服务器返回讨论组相关信息
    /// </summary>
    internal class EnterClassResult : DictionaryMessage
    {
        public string ConversationId { get; }

        public string ConversationName { get; }

        public string MasterId { get; }

        public EnterClassResult(string conversationId, string conversationName, string masterId)
            : base(TrainingTags.EnterClassResult)
        {
            ConversationId = conversationId;
            ConversationName = conversationName;
            MasterId = masterId;
            // Each read in the Message constructor names its own tag, so a tag renamed on the
            // writing side must be renamed on the reading side too.
            AddMessage(TrainingTags.ConversationId, new StringElement(ConversationId));
            AddMessage(TrainingTags.ConversationName, new StringElement(ConversationName));
            AddMessage(TrainingTags.MasterId, new StringElement(MasterId));
        }

        EnterClassResult(Message message)
            : base(message)
        {
            ConversationId = GetElement<StringElement>(TrainingTags.ConversationId).Value;
            ConversationName = GetElement<StringElement>(TrainingTags.ConversationName).Value;
            MasterId = GetElement<StringElement>(TrainingTags.MasterId).Value;
        }

        public new static EnterClassResult Convert(Message message)
        {
            if (message.Tag != TrainingTags.EnterClassResult)
                return null;

            return new EnterClassResult(message);
        }
    }
}
