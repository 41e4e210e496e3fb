/*
 * Empty result whose tag alone reports a duplicated name. Neither constructor adds any elements,
 * and Convert yields null unless the tag is DuplicatedNameResult.
 */
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Messages.Client.AfterSales;

namespace Alsaren.miviVel.Protocol.Messages.Client.AfterSales
{
    internal class DuplicatedNameResult : DictionaryMessage
    {
        public DuplicatedNameResult()
            : base(AfterSalesTags.DuplicatedNameResult)
        {
        }

        public DuplicatedNameResult(Message message)
            : base(message)
        {
        }

        public new static DuplicatedNameResult Convert(Message message)
        {
            return message.Tag == AfterSalesTags.DuplicatedNameResult ? new DuplicatedNameResult(message) : null;
        }
    }
}
