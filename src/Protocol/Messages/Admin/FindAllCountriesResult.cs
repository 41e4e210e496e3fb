/*
 * Holds the reply that lists countries under the Countries entry of a
 * FindAllCountriesResult-tagged dictionary message. A sender builds an empty list and fills it
 * with Add. A receiver passes the incoming message to Convert, which checks the tag and binds to
 * the existing list.
 */
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Admin
{
    internal class FindAllCountriesResult : DictionaryMessage
    {
        private readonly ListElement _countryMessages;

        public IReadOnlyList<CountryMessage> CountryMessages
        {
            get
            {
                // Builds a new list through CountryMessage.Convert on every read, so editing the
                // result leaves the message unchanged.
                return new List<CountryMessage>(_countryMessages.Value.Select(CountryMessage.Convert).ToList());
            }
        }

        public FindAllCountriesResult()
            : base(AdminTags.FindAllCountriesResult)
        {
            _countryMessages = new ListElement();
            AddMessage(AdminTags.Countries, _countryMessages);
        }

        public FindAllCountriesResult(Message message)
            : base(message)
        {
            _countryMessages = GetElement<ListElement>(AdminTags.Countries);
        }

        /// <summary>
        /// Appends to the same list element that the constructor registered or looked up.
        /// </summary>
        public void Add(CountryMessage province)
        {
            _countryMessages.AddMessage(province);
        }

        public static FindAllCountriesResult Convert(Message message)
        {
            return message.Tag != AdminTags.FindAllCountriesResult ? null : new FindAllCountriesResult(message);
        }
    }
}
