/*
 * Success response listing the 3D models found for a record. The models are sent as one
 * ListElement under CarotidTags.Carotid3DModels, and each entry is a nested Carotid3DModelMessage.
 * Building copies the input into the read-only property and adds each model to the list in input
 * order. Reading maps each list entry through Carotid3DModelMessage.Convert.
 */
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Messages.Client.Carotid;

namespace Alsaren.miviVel.Protocol.Messages.Client.Carotid
{
    internal class GetCarotid3DModelSuccess : DictionaryMessage
    {
        public IReadOnlyList<Carotid3DModelMessage> Carotid3DModels { get; } 

        public GetCarotid3DModelSuccess(IList<Carotid3DModelMessage> carotid3DModels):base(CarotidTags.GetCarotid3DModelSuccess)
        {
            // ToList takes a copy, so later changes to the caller's list do not show in
            // Carotid3DModels. An empty input gives an empty list element.
            this.Carotid3DModels = carotid3DModels.ToList();

            var listMessage = new ListElement();

            foreach (var carotid3DModel in carotid3DModels)
            {
                listMessage.AddMessage(carotid3DModel);
            }

            this.AddMessage(CarotidTags.Carotid3DModels, listMessage);
        }

        private GetCarotid3DModelSuccess(Message message):base(message)
        {
            // An entry whose tag is not Carotid3DModelMessage becomes a null item rather than
            // being skipped, so the count matches the list element.
            this.Carotid3DModels = this.GetElement<ListElement>(CarotidTags.Carotid3DModels).Value.Select(Carotid3DModelMessage.Convert).ToList();
        }

        public static GetCarotid3DModelSuccess Convert(Message message)
        {
            if (message.Tag == CarotidTags.GetCarotid3DModelSuccess)
            {
                return new GetCarotid3DModelSuccess(message);
            }
            return null;
        }
    }
}
