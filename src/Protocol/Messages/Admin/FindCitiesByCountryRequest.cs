/*
 * Request for the cities of one country. It carries the country id as a string under the CountryId
 * tag and is sent with the FindCitiesByCountry tag. Convert checks that tag before the message
 * constructor reads the id back.
 */
using System;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Admin
{
    internal class FindCitiesByCountryRequest : ClientRequestMessage
    {
        public string CountryId { get; }

        public FindCitiesByCountryRequest(string countryId)
            : base(AdminTags.FindCitiesByCountry)
        {
            CountryId = countryId;
            // The message constructor reads the id from this same CountryId key.
            AddMessage(AdminTags.CountryId, new StringElement(countryId));
        }

        public FindCitiesByCountryRequest(Message message)
            : base(message)
        {
            CountryId = GetElement<StringElement>(AdminTags.CountryId).Value;
        }

        public static FindCitiesByCountryRequest Convert(Message message)
        {
            return message.Tag != AdminTags.FindCitiesByCountry ? null : new FindCitiesByCountryRequest(message);
        }
    }
}
