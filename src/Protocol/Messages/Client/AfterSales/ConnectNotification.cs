/*
 * Notification carrying a user id and a user name as two string elements. The public constructor
 * stores and encodes both. The private constructor decodes them from a message tagged
 * ConnectNotification, which is the only tag Convert accepts; for any other tag it returns null.
 */
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Messages.Client.AfterSales;

namespace Alsaren.miviVel.Protocol.Messages.Client.AfterSales
{
    public class ConnectNotification : DictionaryMessage
    {
        public string UserId { get; }
        public string UserName { get; }

        public ConnectNotification(string userId, string userName)
            : base(AfterSalesTags.ConnectNotification)
        {
            // Property and element are set in pairs, so a decoded copy exposes the same values the
            // sender passed in.
            UserId = userId;
            AddMessage(AfterSalesTags.UserId, new StringElement(UserId));

            UserName = userName;
            AddMessage(AfterSalesTags.UserName, new StringElement(userName));
        }

        private ConnectNotification(Message message)
            : base(message)
        {
            UserId = GetElement<StringElement>(AfterSalesTags.UserId).Value;
            UserName = GetElement<StringElement>(AfterSalesTags.UserName).Value;
        }

        public static ConnectNotification Convert(Message message)
        {
            return message.Tag == AfterSalesTags.ConnectNotification ? new ConnectNotification(message) : null;
        }
    }
}
