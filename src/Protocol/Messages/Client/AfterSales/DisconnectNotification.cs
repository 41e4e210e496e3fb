/*
 * Notification with no payload, so only its tag matters. Convert returns an instance when the
 * message carries the DisconnectNotification tag and null for any other.
 */
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Messages.Client.AfterSales;

namespace Alsaren.miviVel.Protocol.Messages.Client.AfterSales
{
    public class DisconnectNotification : DictionaryMessage
    {
        public DisconnectNotification()
            : base(AfterSalesTags.DisconnectNotification)
        {
        }

        private DisconnectNotification(Message message)
            : base(message)
        {
        }

        public static DisconnectNotification Convert(Message message)
        {
            return message.Tag == AfterSalesTags.DisconnectNotification ? new DisconnectNotification() : null;
        }
    }
}
