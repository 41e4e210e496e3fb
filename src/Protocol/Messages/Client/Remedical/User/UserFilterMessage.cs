using System;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Remedical.User
{
    /// <summary>
    /// Base filter of one user's records: a creation time range and the patient's card id and
    /// names. The derived filter chooses the tag.
    /// </summary>
    class UserFilterMessage : DictionaryMessage
    {
        protected UserFilterMessage(MessageTag tag, string userId, DateTime createStartTime, DateTime createEndTime,
                                    string patientCardId, string patientFirstName, string patientLastName)
            : base(tag)
        {
            AddMessage(RemedicalTags.UserId, new StringElement(userId));
            AddMessage(RemedicalTags.StartDateTime, new DateTimeElement(createStartTime));
            AddMessage(RemedicalTags.EndDateTime, new DateTimeElement(createEndTime));
            AddMessage(RemedicalTags.PatientId, new StringElement(patientCardId));
            AddMessage(RemedicalTags.FirstName, new StringElement(patientFirstName));
            AddMessage(RemedicalTags.LastName, new StringElement(patientLastName));
        }

        protected UserFilterMessage(Message message)
            : base(message)
        {
        }
    }
}
