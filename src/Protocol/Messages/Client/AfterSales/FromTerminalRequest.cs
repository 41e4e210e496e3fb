/*
 * Carries a user id and a raw parameter byte array as a tagged dictionary message under the
 * FromTerminalRequest tag. It can be built from values for sending or rebuilt from a received
 * Message. The value constructor stores each property and adds a matching element under an
 * AfterSalesTags key, and the Message constructor reads the same keys back.
 */
using System;
using System.Text;
using Alsaren.IUS.Common.IO;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.AfterSales
{
    /// <summary>
    /// 请求向终端发送指令
    /// </summary>
    internal class FromTerminalRequest : DictionaryMessage
    {
        public byte[] Parameters { get; }
        public string UserId { get; }        
        public FromTerminalRequest(string userId , byte[] parameters ) : base(AfterSalesTags.FromTerminalRequest)
        {
            Parameters = parameters;
            // The byte array is wrapped in a ByteBuffer inside a BufferElement; the reading
            // constructor unwraps it again with GetBytes.
            AddMessage(AfterSalesTags.Parameters, new BufferElement(new ByteBuffer(parameters)));
            UserId = userId;
            AddMessage(AfterSalesTags.UserId, new StringElement(userId));
        }
        public FromTerminalRequest(Message message) : base(message)
        {
            Parameters = GetElement<BufferElement>(AfterSalesTags.Parameters).Value.GetBytes();
            UserId = GetElement<StringElement>(AfterSalesTags.UserId).Value;
        }
        /// <summary>
        /// Returns null instead of throwing when the tag differs, so callers must check the result.
        /// </summary>
        public static FromTerminalRequest Convert(Message message)
        {
            if (message.Tag == AfterSalesTags.FromTerminalRequest)
            {
                return new FromTerminalRequest(message);
            }
            return null;
        }
    }
}
