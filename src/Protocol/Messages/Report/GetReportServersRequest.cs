/*
 * Builds and parses the request that asks for the service nodes of one or more report server
 * types. The writing constructor stores each type as an integer entry in a list under ServerTypes.
 * The private reading constructor casts those entries back to the enum, and Convert takes that
 * reading path only when the message tag matches.
 */
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Log;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Infrastructures;
using Alsaren.miviVel.Protocol.Messages.Statistics;

namespace Alsaren.miviVel.Protocol.Messages.Report
{
    /// <summary>
    /// 请求获取指定报告类型对应的服务节点信息
    /// </summary>
    internal class GetReportServersRequest : ClientRequestMessage
    {
        /// <summary>
        /// 获取或设置，服务器类型
        /// </summary>
        public IList<ReportServerType> ServerTypes { get; set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="serverTypes">报告类型</param>
        public GetReportServersRequest(IEnumerable<ReportServerType> serverTypes)
            : base(ReportTags.GetReportServersRequest)
        {
            // The input is copied into a new list, so the property does not alias the caller's
            // sequence and that sequence is enumerated only once here.
            ServerTypes = new List<ReportServerType>(serverTypes);
            var message = new ListElement();

            foreach (var serverType in ServerTypes)
            {
                // Each enum value travels in its integer form; two requested types yield a list of
                // two integer entries under the ServerType tag.
                message.AddMessage(ReportTags.ServerType, new IntegerElement((int)serverType));
            }

            AddMessage(ReportTags.ServerTypes, message);
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="message">复合体对象</param>
        private GetReportServersRequest(Message message) 
            : base(message)
        {
            // Every list entry must hold an IntegerElement, and the cast reverses the integer
            // conversion made when the request was written.
            ServerTypes = GetElement<ListElement>(ReportTags.ServerTypes).Value.Select(x => (ReportServerType) ((IntegerElement)x.Element).Value).ToList();
        }

        /// <summary>
        /// 转换方法
        /// </summary>
        /// <param name="message">复合体对象</param>
        /// <returns>转换后的对象</returns>
        public new static GetReportServersRequest Convert(Message message)
        {
            if (message.Tag == ReportTags.GetReportServersRequest)
            {
                return new GetReportServersRequest(message);
            }

            return null;
        }
    }
}
