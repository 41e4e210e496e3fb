/*
 * Request for the cities of one province. It carries the province id under the generic ID tag and
 * uses the FindCitiesByProvince tag, which FindCitiesByProvinceResult also uses. Convert checks
 * only that tag before reading the id.
 */
using System;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Admin
{
    internal class FindCitiesByProvinceRequest : ClientRequestMessage
    {
        public string ProvinceId { get; }

        public FindCitiesByProvinceRequest(string provinceId)
            : base(AdminTags.FindCitiesByProvince)
        {
            ProvinceId = provinceId;
            // Stored under ID, not a province-specific tag, and read back from the same key.
            AddMessage(AdminTags.ID, new StringElement(ProvinceId));
        }

        public FindCitiesByProvinceRequest(Message message)
            : base(message)
        {
            ProvinceId = GetElement<StringElement>(AdminTags.ID).Value;
        }

        public static FindCitiesByProvinceRequest Convert(Message message)
        {
            return message.Tag != AdminTags.FindCitiesByProvince ? null : new FindCitiesByProvinceRequest(message);
        }
    }
}
