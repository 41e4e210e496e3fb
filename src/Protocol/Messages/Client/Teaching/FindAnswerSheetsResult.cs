/*
 * Returns a list of answer sheets to the client as one list element in a tagged dictionary
 * message, parsed back from a received message through Convert.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Transfer;

#pragma warning disable 1591

namespace Alsaren.miviVel.Protocol.Messages.Client.Teaching
{
    public class FindAnswerSheetsResult : DictionaryMessage
    {
        public List<AnswerSheetMessage> AnswerSheets { get; set; }

        public FindAnswerSheetsResult(IEnumerable<AnswerSheetMessage> answerSheets)
            : base(TeachingTags.FindAnswerSheetsResult)
        {
            // ToList makes a new list, so the input is enumerated once and later changes to the
            // source sequence do not reach AnswerSheets; a null sequence throws here.
            AnswerSheets = answerSheets.ToList();
            var listElement = new ListElement();
            foreach (var sheet in AnswerSheets)
            {
                listElement.AddMessage(sheet);
            }
            AddMessage(TeachingTags.AnswerSheets, listElement);
        }

        private FindAnswerSheetsResult(Message message)
            : base(message)
        {
            // Each entry is rebuilt with AnswerSheetMessage.Convert, keeping list order.
            AnswerSheets = GetElement<ListElement>(TeachingTags.AnswerSheets).Value.Select(AnswerSheetMessage.Convert).ToList();
        }

        public static FindAnswerSheetsResult Convert(Message message)
        {
            if (message.Tag != TeachingTags.FindAnswerSheetsResult)
                return null;

            return new FindAnswerSheetsResult(message);
        }
    }
}
