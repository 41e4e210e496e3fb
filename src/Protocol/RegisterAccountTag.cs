/*
 * Maps each RegisterAccountTagId to a MessageTag, using its numeric value and its name.
 */
namespace Alsaren.miviVel.Protocol
{
    using IUS.Common.Transfer;

    class RegisterAccountTag : MessageTag
    { 
        public RegisterAccountTag(RegisterAccountTagId id, TransferType type)
            : base((int)id, id.ToString(), type)
        {
        }
    }
}
