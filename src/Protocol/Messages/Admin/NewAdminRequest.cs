/*
 * Carries a request to create an administrator with a login name, password, name parts, phone,
 * email and a list of feature ids. The building constructor adds each string under its own tag and
 * packs the feature ids as ID-tagged string entries in one ListElement stored under FeatureIds.
 * The private message constructor reverses this, and Convert is the public way to get an instance
 * from a received message, returning null on any other tag.
 */
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Admin
{
    internal class NewAdminRequest : ClientRequestMessage
    {
        public string Name { get; }

        public string Password { get; }

        public string LastName { get; }

        public string FirstName { get; }

        public string Phone { get; }

        public string Email { get; }

        public IReadOnlyList<string> FeatureIds { get; }

        public NewAdminRequest(string name, string password, string firstName, string lastName, string phone, string email, IEnumerable<string> featureIds) : base(AdminTags.NewAdmin)
        {
            Name = name;
            Password = password;
            LastName = lastName;
            FirstName = firstName;
            Phone = phone;
            Email = email;
            AddMessage(AdminTags.Name, new StringElement(name));
            AddMessage(AdminTags.Password, new StringElement(password));
            AddMessage(AdminTags.LastName, new StringElement(lastName));
            AddMessage(AdminTags.FirstName, new StringElement(firstName));
            AddMessage(AdminTags.Phone, new StringElement(phone));
            AddMessage(AdminTags.Email, new StringElement(email));
            // Copied into a new list, so the property does not follow later changes to the
            // caller's collection.
            FeatureIds = new List<string>(featureIds);
            var messages = new ListElement();
            foreach (var featureId in featureIds)
            {
                // Each entry reuses the ID tag, so for feature ids "f1" and "f2" the list gets two
                // ID-tagged entries, one per id.
                messages.AddMessage(AdminTags.ID, new StringElement(featureId));
            }
            AddMessage(AdminTags.FeatureIds, messages);
        }

        private NewAdminRequest(Message message) : base(message)
        {
            Name = GetElement<StringElement>(AdminTags.Name).Value;
            Password = GetElement<StringElement>(AdminTags.Password).Value;
            LastName = GetElement<StringElement>(AdminTags.LastName).Value;
            FirstName = GetElement<StringElement>(AdminTags.FirstName).Value;
            Phone = GetElement<StringElement>(AdminTags.Phone).Value;
            Email = GetElement<StringElement>(AdminTags.Email).Value;
            // Every list entry must hold a StringElement, or the cast throws InvalidCastException.
            FeatureIds = new List<string>(GetElement<ListElement>(AdminTags.FeatureIds).Value.Select(x => ((StringElement)x.Element).Value).ToArray());
        }

        public static NewAdminRequest Convert(Message message)
        {
            return message.Tag != AdminTags.NewAdmin ? null : new NewAdminRequest(message);
        }
    }
}
