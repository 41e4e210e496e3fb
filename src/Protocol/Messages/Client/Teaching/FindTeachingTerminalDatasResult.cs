/*
 * Returns teaching terminal data entries to the client. Unlike most result messages here, it keeps
 * the list element itself and decodes the entries each time TerminalDatas is read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Teaching
{
    public class FindTeachingTerminalDatasResult : DictionaryMessage
    {
        /// <summary>
        /// Set by both constructors: filled from the input when sending and taken from the received
        /// message when reading.
        /// </summary>
        private readonly ListElement _terminalDataListElement;

        /// <summary>
        /// Each access converts every entry again and returns a new list, so store the result when
        /// reading it more than once.
        /// </summary>
        public IReadOnlyList<TeachingTerminalDataInfoMessage> TerminalDatas
            => _terminalDataListElement.Value.Select(TeachingTerminalDataInfoMessage.Convert).ToList();

        public FindTeachingTerminalDatasResult(IEnumerable<TeachingTerminalDataInfoMessage> terminalDatas)
            : base(TeachingTags.FindTeachingTerminalDatasResult)
        {
            _terminalDataListElement = new ListElement();
            foreach (var terminalData in terminalDatas)
            {
                _terminalDataListElement.AddMessage(terminalData);
            }
            AddMessage(TeachingTags.TerminalDatas, _terminalDataListElement);
        }

        private FindTeachingTerminalDatasResult(Message message)
            : base(message)
        {
            // Only the element is kept here; entries are not decoded until TerminalDatas is read.
            _terminalDataListElement = GetElement<ListElement>(TeachingTags.TerminalDatas);
        }

        public static FindTeachingTerminalDatasResult Convert(Message message)
        {
            if (message.Tag != TeachingTags.FindTeachingTerminalDatasResult)
                return null;

            return new FindTeachingTerminalDatasResult(message);
        }
    }
}
