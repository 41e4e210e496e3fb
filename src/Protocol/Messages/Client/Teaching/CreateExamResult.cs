/*
 * Carries the id of a created exam paper back to the client as a tagged dictionary message, built
 * from an id for sending or read from a received Message through Convert.
 */
using System;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Teaching
{
    public class CreateExamResult:DictionaryMessage
    {
        public string Id { get; }

        public CreateExamResult(string id) : base(TeachingTags.CreateExamPaperResult)
        {
            Id = id;
            AddMessage(TeachingTags.Id, new StringElement(Id));
        }

        /// <summary>
        /// Private, so received messages become this type only through Convert, which checks the
        /// tag first.
        /// </summary>
        private CreateExamResult(Message message):base(message)
        {
            Id = GetElement<StringElement>(TeachingTags.Id).Value;
        }

        public static CreateExamResult Convert(Message message)
        {
            if (message.Tag != TeachingTags.CreateExamPaperResult)
                return null;

            return new CreateExamResult(message);
        }
    }

}
