/*
 * Request for the after-sales file server that carries nothing but its GetStorageServer tag. Both
 * constructors only pass through to ClientRequestMessage.
 */
using System;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.AfterSales
{
    /// <summary>
    /// 请求 获取售后系统的文件服务器
    /// </summary>
    internal class GetAfterSalesStorageServerRequest : ClientRequestMessage
    {
        public GetAfterSalesStorageServerRequest() : base(AfterSalesTags.GetStorageServer)
        {
        }

        public GetAfterSalesStorageServerRequest(Message message) : base(message)
        {
        }

        /// <summary>
        /// Yields null for any message whose tag is not GetStorageServer.
        /// </summary>
        public static GetAfterSalesStorageServerRequest Convert(Message message)
        {
            if (message.Tag == AfterSalesTags.GetStorageServer)
            {
                return new GetAfterSalesStorageServerRequest(message);
            }
            return null;
        }
    }
}
