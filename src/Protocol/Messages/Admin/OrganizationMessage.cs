/*
 * Carries an organization record as a tagged dictionary message. The public constructor stores
 * each value in a property and also writes it as an element under its tag. The private
 * constructor, reached only through Convert, reads the same tags back into the properties. The
 * country, province and city sub-messages are optional both ways, and the diagnosis package ids
 * travel as a list element.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Admin
{
    internal class OrganizationMessage : DictionaryMessage
    {
        public string Id { get; set; }
        public string Description { get; }
        public DateTime CreateTime { get; }
        public string Name { get; }
        public CountryMessage Country { get; }
        public ProvinceMessage Province { get; }
        public CityMessage City { get; }
        public string CreateAdminAccount { get; }
        public IReadOnlyList<string> DiagnosisPackageIds { get; }
        public int MaxWorkOrderNumber { get; }

        public OrganizationMessage(string id, string description, DateTime createTime, string name, CountryMessage countryMessage, ProvinceMessage provinceMessage, CityMessage cityMessage, string createAdmin, string[] diagnosisPackageIds, int maxWorkOrderNumber) : base(AdminTags.Organization)
        {
            Id = id;
            Description = description;
            CreateTime = createTime;
            Name = name;
            Country = countryMessage;
            Province = provinceMessage;
            City = cityMessage;
            CreateAdminAccount = createAdmin;
            MaxWorkOrderNumber = maxWorkOrderNumber;

            AddMessage(AdminTags.AccountName, new StringElement(CreateAdminAccount));
            AddMessage(AdminTags.OrganizationId, new StringElement(Id));
            // The description goes under the shared ApplyDescription tag, which is also the tag
            // the parsing constructor reads it from.
            AddMessage(AdminTags.ApplyDescription, new StringElement(Description));
            AddMessage(AdminTags.CreateTime, new DateTimeElement(CreateTime));
            AddMessage(AdminTags.Name, new StringElement(name));
            // Location sub-messages are added without an explicit tag and only when non-null, so a
            // null location leaves no entry. The parsing constructor looks them up under the
            // CountryMessage, ProvinceMessage and CityMessage tags and leaves the property null
            // when a tag is absent.
            if (Country != null)
                AddMessage(countryMessage);
            if (Province != null)
                AddMessage(provinceMessage);
            if (City != null)
                AddMessage(cityMessage);
            // Copies the caller's array, so later changes to it do not show through the property.
            // A null array makes the List constructor throw ArgumentNullException.
            DiagnosisPackageIds = new List<string>(diagnosisPackageIds);
            // Each id becomes one entry tagged DiagnosisPackageId; for ["a", "b"] the list holds
            // two entries in that order. An empty array still adds an empty list, so this tag is
            // always written.
            var diag = new ListElement();
            foreach (var diagnosisPackageId in diagnosisPackageIds)
            {
                diag.AddMessage(AdminTags.DiagnosisPackageId, new StringElement(diagnosisPackageId));
            }
            AddMessage(AdminTags.DiagnosisPackageIds, diag);
            AddMessage(AdminTags.MaxWorkOrderNumber, new IntegerElement(maxWorkOrderNumber));
        }

        OrganizationMessage(Message message) : base(message)
        {
            CreateAdminAccount = GetElement<StringElement>(AdminTags.AccountName).Value;
            Id = GetElement<StringElement>(AdminTags.OrganizationId).Value;
            Description = GetElement<StringElement>(AdminTags.ApplyDescription).Value;
            CreateTime = GetElement<DateTimeElement>(AdminTags.CreateTime).Value;
            Name = GetElement<StringElement>(AdminTags.Name).Value;
            if (HasTag(AdminTags.CountryMessage))
                Country = CountryMessage.Convert(GetMessage(AdminTags.CountryMessage));
            if (HasTag(AdminTags.ProvinceMessage))
                Province = ProvinceMessage.Convert(GetMessage(AdminTags.ProvinceMessage));
            if (HasTag(AdminTags.CityMessage))
                City = CityMessage.Convert(GetMessage(AdminTags.CityMessage));
            // Only each entry's element is read and cast to StringElement, so the entry tag is not
            // checked and a non-string entry throws InvalidCastException.
            DiagnosisPackageIds = new List<string>(GetElement<ListElement>(AdminTags.DiagnosisPackageIds).Value.Select(x => ((StringElement)x.Element).Value).ToArray());
            MaxWorkOrderNumber = GetElement<IntegerElement>(AdminTags.MaxWorkOrderNumber).Value;
        }

        public static OrganizationMessage Convert(Message message)
        {
            if (message.Tag != AdminTags.Organization)
                return null;
            return new OrganizationMessage(message);
        }
    }
}
