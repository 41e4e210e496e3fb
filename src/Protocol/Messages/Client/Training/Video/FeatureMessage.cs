/*
 * Encodes and decodes one feature entry, an id and a name stored as string elements under the
 * video tags. FindFeaturesResult builds its list from these entries.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Training.Video
{
    public class FeatureMessage : DictionaryMessage
    {
        public string Id { get; }
        public string Name { get; }

        public FeatureMessage(string id, string name) : base(VideoTags.Feature)
        {
            Id = id;
            AddMessage(VideoTags.Id, new StringElement(id));

            Name = name;
            AddMessage(VideoTags.Name, new StringElement(name));
        }

        protected FeatureMessage(Message message) : base(message)
        {
            Id = GetElement<StringElement>(VideoTags.Id).Value;
            Name = GetElement<StringElement>(VideoTags.Name).Value;
        }

        /// <summary>
        /// Returns a FeatureMessage only for the Feature tag, and null otherwise.
        /// </summary>
        public static FeatureMessage Convert(Message message)
        {
            if (message.Tag == VideoTags.Feature)
                return new FeatureMessage(message);
            return null;
        }
    }
}
