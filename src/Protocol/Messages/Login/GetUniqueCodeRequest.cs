/*
 * Represents a client request for a unique code that has no payload, so the tag is its whole
 * content in both directions.
 */
using System;
using Alsaren.miviVel.Protocol.Infrastructures;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Login
{
    class GetUniqueCodeRequest : ClientRequestMessage
    {
        public GetUniqueCodeRequest()
            : base(LoginTags.GetUniqueCodeRequest)
        {
            
        }

      

        private GetUniqueCodeRequest(Message message)
            : base(message)
        {
           
        }

        /// <summary>
        /// Returns null unless the tag matches; nothing else in the message is checked.
        /// </summary>
        public new static GetUniqueCodeRequest Convert(Message message)
        {
            if (message.Tag != LoginTags.GetUniqueCodeRequest)
            {
                return null;
            }

            return new GetUniqueCodeRequest(message);
        }
    }
}
