/*
 * Holds the reply that lists provinces under a Provinces list entry. Unlike most results, it
 * reuses the FindProvinces tag of its request. For that reason Convert checks both the tag and
 * whether the Provinces entry is present before building the wrapper. Senders start from the
 * parameterless constructor and fill the list with Add.
 */
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Admin
{
    internal class FindAllProvincesResult : DictionaryMessage
    {
        private readonly ListElement _provinceMessages;

        public IReadOnlyList<ProvinceMessage> ProvinceMessages
        {
            get
            {
                // Each read produces a new list of ProvinceMessage values converted from the
                // stored elements.
                return new List<ProvinceMessage>(_provinceMessages.Value.Select(ProvinceMessage.Convert).ToList());
            }
        }

        /// <summary>
        /// Tagged FindProvinces, the same tag as the request, not a separate result tag.
        /// </summary>
        public FindAllProvincesResult()
            : base(AdminTags.FindProvinces)
        {
            _provinceMessages = new ListElement();
            AddMessage(AdminTags.Provinces, _provinceMessages);
        }

        public FindAllProvincesResult(Message message)
            : base(message)
        {
            _provinceMessages = GetElement<ListElement>(AdminTags.Provinces);
        }

        public void Add(ProvinceMessage province)
        {
            _provinceMessages.AddMessage(province);
        }

        /// <summary>
        /// Returns null when the tag is not FindProvinces or the message has no Provinces list.
        /// </summary>
        public static FindAllProvincesResult Convert(Message message)
        {
            if (message.Tag != AdminTags.FindProvinces)
            {
                return null;
            }
            // A temporary DictionaryMessage view is built only to test for the Provinces entry. A
            // bare request with the same tag has no such entry and yields null, while a real reply
            // goes on to the full constructor.
            return new DictionaryMessage(message).HasTag(AdminTags.Provinces) ? new FindAllProvincesResult(message) : null;
        }
    }
}
