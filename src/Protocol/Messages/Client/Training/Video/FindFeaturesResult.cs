/*
 * Encodes a list of FeatureMessage entries inside a ListElement under the Features tag. Decoding
 * keeps the list element and turns it back into FeatureMessage objects on demand.
 */
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Training.Video
{
    public class FindFeaturesResult : DictionaryMessage
    {
        readonly ListElement _features;
        
        /// <summary>
        /// Builds a new list on every access. An entry whose tag is not Feature becomes a null item
        /// through FeatureMessage.Convert. When no list element is held, the result is an empty
        /// list.
        /// </summary>
        public IReadOnlyList<FeatureMessage> Features
            => _features?.Value.Select(FeatureMessage.Convert).ToList() ?? new List<FeatureMessage>();

        public FindFeaturesResult(IEnumerable<FeatureMessage> features) : base(VideoTags.FindFeaturesResult)
        {
            // A null or empty input leaves _features null.
            if (features != null && features.Any()) {
                _features = new ListElement();
                foreach (var decoder in features)
                    _features.AddMessage(decoder);

            }
            AddMessage(VideoTags.Features, _features);
        }

        FindFeaturesResult(Message message) : base(message)
        {
            _features = GetElement<ListElement>(VideoTags.Features);
        }

        public static FindFeaturesResult Convert(Message message)
        {
            if (message.Tag == VideoTags.FindFeaturesResult)
                return new FindFeaturesResult(message);
            return null;
        }
    }
}
