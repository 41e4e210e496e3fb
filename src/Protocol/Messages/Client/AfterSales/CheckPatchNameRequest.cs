/*
 * Client request holding one patch name as a string element. The first constructor encodes the
 * name for sending and the second reads it back. Convert builds from a message only when its tag
 * is CheckPatchNameRequest and returns null otherwise.
 */
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Messages.Client.AfterSales;

namespace Alsaren.miviVel.Protocol.Messages.Client.AfterSales
{
    internal class CheckPatchNameRequest : ClientRequestMessage
    {
        public string PatchName { get; }

        public CheckPatchNameRequest(string patchName)
            : base(AfterSalesTags.CheckPatchNameRequest)
        {
            PatchName = patchName;
            AddMessage(AfterSalesTags.PatchName, new StringElement(patchName));
        }

        public CheckPatchNameRequest(Message message)
            : base(message)
        {
            PatchName = GetElement<StringElement>(AfterSalesTags.PatchName).Value;
        }

        public new static CheckPatchNameRequest Convert(Message message)
        {
            return message.Tag == AfterSalesTags.CheckPatchNameRequest ? new CheckPatchNameRequest(message) : null;
        }
    }
}
