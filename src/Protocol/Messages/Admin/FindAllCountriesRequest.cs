/*
 * Request for all countries that carries nothing beyond its FindAllCountries tag. The public
 * constructor builds one to send, and Convert rebuilds one from a received message, returning null
 * for any other tag.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Admin
{
    internal class FindAllCountriesRequest : ClientRequestMessage
    {
        public FindAllCountriesRequest()
            : base(AdminTags.FindAllCountries)
        {
        }

        private FindAllCountriesRequest(Message message)
            : base(message)
        {
        }

        public static FindAllCountriesRequest Convert(Message message)
        {
            return message.Tag != AdminTags.FindAllCountries ? null : new FindAllCountriesRequest(message);
        }
    }
}
