using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Admin
{
    /// <summary>
    /// City record, laid out as ProvinceMessage is; OrganizationMessage nests it under its tag.
    /// </summary>
    internal class CityMessage : DictionaryMessage
    {
        private CityMessage(Message message) : base(message)
        {
        }

        /// <summary>
        /// Returns null unless the tag is CityMessage.
        /// </summary>
        public static CityMessage Convert(Message message)
        {
            return message.Tag != AdminTags.CityMessage ? null : new CityMessage(message);
        }
    }
}
