/*
 * Carries the server information messages returned for a report servers request. Both constructors
 * bind _servers to the ServerInfos list of the message, whether new or parsed, so Add and
 * EntityMessages work on that same list object.
 */
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Log;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Report
{
    /// <summary>
    /// 获取指定报告类型对应的服务节点信息结果
    /// </summary>
    internal class GetReportServersResult : DictionaryMessage
    {
        private readonly ListElement _servers;
        
        /// <summary>
        /// 获取服务器信息列表
        /// </summary>
        public IReadOnlyList<ServerInfoMessage> EntityMessages => _servers.Value.Select(ServerInfoMessage.Convert).ToList();
        
        /// <summary>
        /// 构造函数
        /// </summary>
        public GetReportServersResult() 
            : base(ReportTags.GetReportServersResult)
        {
            _servers = new ListElement();

            AddMessage(ReportTags.ServerInfos, _servers);
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="message">复合体对象</param>
        private GetReportServersResult(Message message) 
            : base(message)
        {
            _servers = GetElement<ListElement>(ReportTags.ServerInfos);
        }

        /// <summary>
        /// 添加节点信息
        /// </summary>
        /// <param name="serverInfoMessage">节点信息复合体</param>
        public void Add(ServerInfoMessage serverInfoMessage)
        {
            // Appends to the same list object that was registered under ServerInfos, or that was
            // read from it.
            _servers.AddMessage(serverInfoMessage);
        }

        /// <summary>
        /// 转换方法
        /// </summary>
        /// <param name="message">复合体对象</param>
        /// <returns>转换后的对象</returns>
        public new static GetReportServersResult Convert(Message message)
        {
            // Any other tag yields null rather than an exception, so callers must check the
            // result.
            if (message.Tag == ReportTags.GetReportServersResult)
            {
                return new GetReportServersResult(message);
            }

            return null;
        }
    }
}
