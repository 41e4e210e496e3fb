/*
 * Reply to the storage-server request, holding one URL string under the StorageServerUrl key and
 * tagged GetStorageServerResult. The string constructor writes that element, and the Message
 * constructor reads it into ServerUrl.
 */
using System;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.AfterSales
{
    /// <summary>
    /// 请求 获取售后系统的文件服务器
    /// </summary>
    internal class GetAfterSalesStorageServerResult : DictionaryMessage
    {
        public string ServerUrl { get; }
        public GetAfterSalesStorageServerResult(string serverUrl) : base(AfterSalesTags.GetStorageServerResult)
        {
            ServerUrl = serverUrl;
            AddMessage(AfterSalesTags.StorageServerUrl, new StringElement(serverUrl));
        }

        public GetAfterSalesStorageServerResult(Message message) : base(message)
        {
            // Reads the same key the outgoing constructor writes, so both sides must agree on
            // StorageServerUrl for the round trip to work.
            ServerUrl = GetElement<StringElement>(AfterSalesTags.StorageServerUrl).Value;
        }

        public static GetAfterSalesStorageServerResult Convert(Message message)
        {
            if (message.Tag == AfterSalesTags.GetStorageServerResult)
            {
                return new GetAfterSalesStorageServerResult(message);
            }
            return null;
        }
    }
}
