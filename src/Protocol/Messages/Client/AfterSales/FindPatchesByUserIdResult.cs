/*
 * Result that collects patch messages in one ListElement stored under AfterSalesTags.Patches. A
 * new result starts with an empty list that Add appends to, while a decoded result reuses the
 * received list. Patches converts the entries each time it is read.
 */
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Messages.Client.AfterSales;

namespace Alsaren.miviVel.Protocol.Messages.Client.AfterSales
{
    internal class FindPatchesByUserIdResult : DictionaryMessage
    {
        private readonly ListElement _patches;

        public IReadOnlyList<PatchMessage> Patches
        {
            get
            {
                // Each read converts every entry again into a fresh list. The caller gets a
                // snapshot, so patches added through Add afterwards do not appear in a list
                // already returned.
                return new List<PatchMessage>(_patches.Value.Select(PatchMessage.Convert).ToList());
            }
        }

        public FindPatchesByUserIdResult()
            : base(AfterSalesTags.FindPatchesResult)
        {
            _patches = new ListElement();
            AddMessage(AfterSalesTags.Patches, _patches);
        }

        private FindPatchesByUserIdResult(Message message)
            : base(message)
        {
            _patches = GetElement<ListElement>(AfterSalesTags.Patches);
        }

        public void Add(PatchMessage patchMessage)
        {
            _patches.AddMessage(patchMessage);
        }

        public new static FindPatchesByUserIdResult Convert(Message message)
        {
            return message.Tag == AfterSalesTags.FindPatchesResult ? new FindPatchesByUserIdResult(message) : null;
        }
    }
}
