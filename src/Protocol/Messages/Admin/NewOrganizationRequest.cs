/*
 * Carries a request to create an organization: the creating admin's id, a name and description,
 * country, province and city ids, and a maximum work order number. The building constructor fills
 * the properties first and then adds the elements from them, so each element holds the same value
 * as its property. The message constructor reads the seven tags back, and Convert returns null
 * unless the tag is NewOrganization.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Admin
{
    internal class NewOrganizationRequest : ClientRequestMessage
    {
        public string AdminId { get; }

        public string Description { get; }

        public string Name { get; }

        public string CountryId { get; }

        public string ProvinceId { get; }

        public string CityId { get; }

        public int MaxWorkOrderNumber { get; }

        public NewOrganizationRequest(string adminId, string description, string name, string countryId,
                                      string provinceId, string cityId, int maxWorkOrderNumber) : base(AdminTags.NewOrganization)
        {
            AdminId = adminId;
            Description = description;
            Name = name;
            CountryId = countryId;
            ProvinceId = provinceId;
            CityId = cityId;
            MaxWorkOrderNumber = maxWorkOrderNumber;

            AddMessage(AdminTags.Name, new StringElement(Name));
            AddMessage(AdminTags.CountryId, new StringElement(countryId));
            AddMessage(AdminTags.ProvinceId, new StringElement(ProvinceId));
            AddMessage(AdminTags.CityId, new StringElement(CityId));
            // The admin id is sent under the generic ID tag, and the message constructor reads
            // AdminId from that same tag.
            AddMessage(AdminTags.ID, new StringElement(AdminId));
            AddMessage(AdminTags.ApplyDescription, new StringElement(Description));
            // The number is passed through as given with no range check, so zero or a negative
            // value is sent unchanged.
            AddMessage(AdminTags.MaxWorkOrderNumber, new IntegerElement(maxWorkOrderNumber));
        }

        public NewOrganizationRequest(Message message) : base(message)
        {
            AdminId = GetElement<StringElement>(AdminTags.ID).Value;
            Description = GetElement<StringElement>(AdminTags.ApplyDescription).Value;
            Name = GetElement<StringElement>(AdminTags.Name).Value;
            CountryId = GetElement<StringElement>(AdminTags.CountryId).Value;
            ProvinceId = GetElement<StringElement>(AdminTags.ProvinceId).Value;
            CityId = GetElement<StringElement>(AdminTags.CityId).Value;
            MaxWorkOrderNumber = GetElement<IntegerElement>(AdminTags.MaxWorkOrderNumber).Value;
        }

        public static NewOrganizationRequest Convert(Message message)
        {
            return message.Tag != AdminTags.NewOrganization ? null : new NewOrganizationRequest(message);
        }
    }
}
