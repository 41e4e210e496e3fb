// Part of the stand-in for the cloud server (see Program.cs).
using System;
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol;
using Alsaren.miviVel.Protocol.Infrastructures;
using Alsaren.miviVel.Protocol.Messages.Client.Remedical.Reports;
using Alsaren.miviVel.Protocol.Messages.Client.Share;
using Alsaren.miviVel.Protocol.Messages.Client.Storage;
using Alsaren.miviVel.Protocol.Messages.Common;
using Alsaren.miviVel.Protocol.Messages.Report;
using NewUpdateReportRequest = Alsaren.miviVel.Protocol.Messages.Client.Remedical.Reports.NewUpdateReportRequest;

namespace miviVel.Server
{
    /// <summary>
    /// The reports of the exam records, kept as the client submitted them, the report servers
    /// (this stand-in), the files of the reports and the share links of reports and images
    /// (http://127.0.0.1:port/share/type/key).
    /// </summary>
    public class ReportHandlers
    {
        private readonly CloudServer _server;
        private readonly Dictionary<string, List<NewReportInfoMessage>> _reports = new Dictionary<string, List<NewReportInfoMessage>>();

        public ReportHandlers(CloudServer server)
        {
            _server = server;
        }

        public void Register()
        {
            _server.Handlers[ReportTags.NewGetReportsRequest.Id] = GetReports;
            _server.Handlers[ReportTags.NewAddReport.Id] = AddReport;
            _server.Handlers[ReportTags.NewUpdateReport.Id] = UpdateReport;
            _server.Handlers[ReportTags.GetReportServersRequest.Id] = GetReportServers;
            _server.Handlers[StorageTags.StoreFile.Id] = StoreFile;
            _server.Handlers[ShareTags.GetShareUrlRequest.Id] = GetShareInfo;
        }

        /// <summary>
        /// The reports of the record, as they were last submitted.
        /// </summary>
        public IReadOnlyList<NewReportInfoMessage> ReportsOf(string recordId)
        {
            lock (_reports)
            {
                List<NewReportInfoMessage> reports;
                return _reports.TryGetValue(recordId, out reports) ? reports.ToList() : new List<NewReportInfoMessage>();
            }
        }

        private Message GetReports(ServerConnection connection, Message message)
        {
            var request = NewGetReportsRequest.Convert(message);
            return new NewGetReportsSuccess(ReportsOf(request.TerminalRecordId));
        }

        private Message AddReport(ServerConnection connection, Message message)
        {
            var request = NewAddReportRequest.Convert(message);
            lock (_reports)
            {
                List<NewReportInfoMessage> reports;
                if (!_reports.TryGetValue(request.TerminalRecordId, out reports))
                {
                    reports = new List<NewReportInfoMessage>();
                    _reports[request.TerminalRecordId] = reports;
                }
                reports.RemoveAll(r => r.Id == request.ReportInfo.Id);
                reports.Add(request.ReportInfo);
            }
            return new AddReportSuccess(request.ReportInfo.Id);
        }

        /// <summary>
        /// Only a report the record has can be updated.
        /// </summary>
        private Message UpdateReport(ServerConnection connection, Message message)
        {
            var request = NewUpdateReportRequest.Convert(message);
            lock (_reports)
            {
                List<NewReportInfoMessage> reports;
                var index = _reports.TryGetValue(request.TerminalRecordId, out reports) ? reports.FindIndex(r => r.Id == request.ReportInfo.Id) : -1;
                if (index < 0)
                {
                    return new ErrorResult(CloudServer.ErrorCode, $"No report {request.ReportInfo.Id}");
                }
                reports[index] = request.ReportInfo;
            }
            return new UpdateReportSuccess(request.ReportInfo.Id);
        }

        private Message GetReportServers(ServerConnection connection, Message message)
        {
            var result = new GetReportServersResult();
            foreach (ReportServerType serverType in Enum.GetValues(typeof(ReportServerType)))
            {
                result.Add(new ServerInfoMessage(serverType, $"127.0.0.1:{_server.Port}"));
            }
            return result;
        }

        private Message StoreFile(ServerConnection connection, Message message)
        {
            var request = StoreFileRequest.Convert(message);
            return new StoreFileSuccess(_server.Files.Add(request.FileData.GetBytes()));
        }

        private Message GetShareInfo(ServerConnection connection, Message message)
        {
            var request = GetShareInfoRequest.Convert(message);
            var url = $"http://127.0.0.1:{_server.Port}/share/{request.ShareType}/{Uri.EscapeDataString(request.PrimaryKey ?? string.Empty)}";
            return new GetShareInfoSuccess(url, request.ShareType == ShareType.ExamReport ? "ShareReportTitle" : "ShareImageTitle", "ShareText", string.Empty);
        }
    }
}
