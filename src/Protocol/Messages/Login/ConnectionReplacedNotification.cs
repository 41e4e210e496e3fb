/*
 * Carries the replaced-connection event as a bare tagged message with no elements; both
 * constructors only pass the tag or the received message to the base.
 */
using System;
using Alsaren.miviVel.Protocol.Infrastructures;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Login
{
    public class ConnectionReplacedNotification : DictionaryMessage
    {
       
        public ConnectionReplacedNotification()
            : base(LoginTags.ConnectionReplacedNotification)
        {
            
        }

        private ConnectionReplacedNotification(Message message)
            : base(message)
        {           

           
        }

        /// <summary>
        /// Only a message tagged ConnectionReplacedNotification is wrapped; any other yields null.
        /// </summary>
        public new static ConnectionReplacedNotification Convert(Message message)
        {
            if (message.Tag != LoginTags.ConnectionReplacedNotification)
            {
                return null;
            }

            return new ConnectionReplacedNotification(message);
        }
    }
}
