/*
 * Defines a notification with no payload: the tag alone carries the meaning, so building one adds
 * no elements and decoding reads none.
 */
using System;
using Alsaren.miviVel.Protocol.Infrastructures;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Login
{
    public class ConnectionDroppedNotification : DictionaryMessage
    {
       
        public ConnectionDroppedNotification()
            : base(LoginTags.ConnectionDroppedNotification)
        {
            
        }

        private ConnectionDroppedNotification(Message message)
            : base(message)
        {           

           
        }

        /// <summary>
        /// Returns null for any other tag, so the caller tests the result instead of catching an
        /// exception.
        /// </summary>
        public new static ConnectionDroppedNotification Convert(Message message)
        {
            if (message.Tag != LoginTags.ConnectionDroppedNotification)
            {
                return null;
            }

            return new ConnectionDroppedNotification(message);
        }
    }
}
