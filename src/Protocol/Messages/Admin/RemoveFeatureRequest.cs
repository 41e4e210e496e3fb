/*
 * Builds and parses a client request listing feature ids to remove, stored as string entries in a
 * list element under FeatureIds.
 */
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Admin
{
    internal class RemoveFeatureRequest : ClientRequestMessage
    {
        public IReadOnlyList<string> Ids { get; }
        public RemoveFeatureRequest(string[] featureIds) : base(AdminTags.RemoveFeatureRequest)
        {
            // Copies the array, so the property does not follow later changes to it. An empty
            // array still writes an empty list, and each entry uses the generic ID tag.
            Ids = new List<string>(featureIds);
            ListElement list = new ListElement();
            foreach (var featureId in featureIds)
            {
                list.AddMessage(AdminTags.ID, new StringElement(featureId));
            }
            AddMessage(AdminTags.FeatureIds, list);
        }

        RemoveFeatureRequest(Message message) : base(message)
        {
            Ids = new List<string>(GetElement<ListElement>(AdminTags.FeatureIds).Value.Select(x => ((StringElement)x.Element).Value).ToArray());
        }

        public static RemoveFeatureRequest Convert(Message message)
        {
            if (message.Tag != AdminTags.RemoveFeatureRequest)
                return null;
            return new RemoveFeatureRequest(message);
        }
    }
}
