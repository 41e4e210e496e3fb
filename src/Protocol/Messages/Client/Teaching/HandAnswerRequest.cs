/*
 * Client request that hands in answers for one id, together with an image id, an image token and a
 * submission flag. The building constructor packs the answers into one list element in order and
 * writes all five values under their tags. The Message constructor reads them back and rebuilds
 * the answers through SubjectAnswerMessage.Convert. Convert checks the tag and returns null for
 * other messages.
 */
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Teaching
{
    public class HandAnswerRequest:ClientRequestMessage
    {
        public string Id { get; }
        public string ImageId { get; }
        public string ImageToken { get; }
        public List<SubjectAnswerMessage> Answers { get; }

        public bool IsSubmitted { get; }

        public HandAnswerRequest(string id, string imageId, string imageToken, List<SubjectAnswerMessage> answers, bool isSubmitted) : base(TeachingTags.HandAnswerRequest)
        {
            Id = id;
            ImageId = imageId;
            ImageToken = imageToken;
            Answers = answers;
            IsSubmitted = isSubmitted;
            // A null answers list throws here, before any element is added to the message.
            var listElement = new ListElement();
            foreach (var answer in Answers)
            {
                listElement.AddMessage(answer);
            }

            AddMessage(TeachingTags.Id, new StringElement(Id));
            AddMessage(TeachingTags.ImageId, new StringElement(ImageId));
            AddMessage(TeachingTags.ImageToken, new StringElement(ImageToken));
            AddMessage(TeachingTags.Answers, listElement);
            AddMessage(TeachingTags.IsSubmitted, new BoolElement(IsSubmitted));

        }

        /// <summary>
        /// Public and without a tag check, unlike Convert.
        /// </summary>
        public HandAnswerRequest(Message message) : base(message)
        {
            Id = GetElement<StringElement>(TeachingTags.Id).Value;
            ImageId = GetElement<StringElement>(TeachingTags.ImageId).Value;
            ImageToken = GetElement<StringElement>(TeachingTags.ImageToken).Value;
            Answers = GetElement<ListElement>(TeachingTags.Answers).Value.Select(SubjectAnswerMessage.Convert).ToList();
            IsSubmitted = GetElement<BoolElement>(TeachingTags.IsSubmitted).Value;
        }

        public static HandAnswerRequest Convert(Message message)
        {

            if (message.Tag != TeachingTags.HandAnswerRequest)
                return null;
           
            return new HandAnswerRequest(message);
        }
    }
}
