/*
 * Holds the reply that lists cities for a province under the Cities entry. It reuses the
 * FindCitiesByProvince tag of its request, and its Convert checks only the tag. Senders start from
 * the parameterless constructor and fill the list with Add.
 */
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Admin
{
    internal class FindCitiesByProvinceResult : DictionaryMessage
    {
        private readonly ListElement _cityMessages;

        public IReadOnlyList<CityMessage> CityMessages
        {
            get
            {
                // Returns a new list converted from the stored elements on every access.
                return new List<CityMessage>(_cityMessages.Value.Select(CityMessage.Convert).ToList());
            }
        }

        public FindCitiesByProvinceResult()
            : base(AdminTags.FindCitiesByProvince)
        {
            _cityMessages = new ListElement();
            AddMessage(AdminTags.Cities, _cityMessages);
        }

        public FindCitiesByProvinceResult(Message message)
            : base(message)
        {
            _cityMessages = GetElement<ListElement>(AdminTags.Cities);
        }

        public void Add(CityMessage city)
        {
            _cityMessages.AddMessage(city);
        }

        public static FindCitiesByProvinceResult Convert(Message message)
        {
            // Checks the tag alone, which this reply shares with FindCitiesByProvinceRequest.
            return message.Tag != AdminTags.FindCitiesByProvince ? null : new FindCitiesByProvinceResult(message);
        }
    }
}
