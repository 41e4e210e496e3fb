/*
 * Result message that hides the inherited Code with 0 and passes it to its base.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Common
{
    public class OKResult : ResultMessage

    {
        public new const int Code = 0;

        public OKResult() : base(Code)
        {
        }
    }
}
