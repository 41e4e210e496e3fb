/*
 * Client request naming one exam paper by id, with the id stored under its tag when sent and read
 * back when a received Message passes the tag check in Convert.
 */
using System;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Teaching
{
    public class DeleteExamRequest: ClientRequestMessage
    {
        public string Id { get; }

        public DeleteExamRequest(string id) : base(TeachingTags.DeleteExamRequest)
        {
            Id = id;
            AddMessage(TeachingTags.Id, new StringElement(Id));
        }

        /// <summary>
        /// This constructor does not check the message tag itself; Convert does that.
        /// </summary>
        public DeleteExamRequest(Message message): base(message)
        {
            Id = GetElement<StringElement>(TeachingTags.Id).Value;
        }

        public static DeleteExamRequest Convert(Message message)
        {
            if (message.Tag != TeachingTags.DeleteExamRequest)
                return null;

            return new DeleteExamRequest(message);
        }
    }
}
