// Part of the stand-in for the cloud server (see Program.cs).
using System;
using System.Linq;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol;
using Alsaren.miviVel.Protocol.Infrastructures;
using Alsaren.miviVel.Protocol.Messages.Client.Remedical.TerminialReords;
using Alsaren.miviVel.Protocol.Messages.Common;
using Alsaren.miviVel.Protocol.Messages.Terminal.Remedical.TerminialReords;

namespace miviVel.Server
{
    /// <summary>
    /// The exam records of the account logged in on the link, a page at a time; one record it may
    /// open (its own or one shared with it) by its id; finishing such a record and recovering a
    /// finished one.
    /// </summary>
    public class RemedicalHandlers
    {
        private readonly CloudServer _server;

        public RemedicalHandlers(CloudServer server)
        {
            _server = server;
        }

        public void Register()
        {
            _server.Handlers[RemedicalTags.GetTerminalRecords1.Id] = GetRecords;
            _server.Handlers[RemedicalTags.GetExamRecord1.Id] = GetRecord;
            _server.Handlers[RemedicalTags.FinishTerminalRecord.Id] = FinishRecord;
            _server.Handlers[RemedicalTags.DeleteFinishedTerminalRecord.Id] = RecoverRecord;
        }

        /// <summary>
        /// The account's records in the filter's time range, state and keyword (patient, exam or
        /// accession number), newest first; page PageIndex (from 0) of PageSize records.
        /// </summary>
        private Message GetRecords(ServerConnection connection, Message message)
        {
            if (connection.SessionId == null)
            {
                return new ErrorResult(CloudServer.ErrorCode, "Not logged in");
            }
            var request = GetRecords1Request.Convert(message);
            var filter = request.Filter;
            var start = filter.StartDateTime.ToUniversalTime();
            var end = filter.EndDateTime.ToUniversalTime();
            var records = _server.Seed.ExamRecords
                .Where(r => r.AccountId == connection.AccountId)
                .Where(r => r.CreateTime >= start && r.CreateTime < end)
                .Where(r => IsInState(r, filter.FilterType))
                .Where(r => string.IsNullOrEmpty(filter.Keyword) || Matches(r, filter.Keyword))
                .OrderByDescending(r => r.CreateTime)
                .ToList();
            var page = records.Skip(request.PageIndex * request.PageSize).Take(request.PageSize)
                .Select(r => new ExamRecord1Message(r.Id, r.CreateTime, r.TerminalDescription, r.OrganizationDescription,
                    r.PatientId, r.PatientFirstName, r.PatientLastName, r.ExamId, r.AccessionNumber,
                    _server.Seed.ExamDatas.Any(d => d.RecordId == r.Id && d.Carotid3D != null)));
            return new GetRecords1Success(records.Count, page, DateTime.UtcNow);
        }

        private Message GetRecord(ServerConnection connection, Message message)
        {
            var recordId = GetExamRecord1Request.Convert(message).ExamRecordId;
            var record = _server.Seed.ExamRecords.FirstOrDefault(r => r.Id == recordId && r.IsOpenableBy(connection.AccountId));
            if (record == null)
            {
                return new ErrorResult(CloudServer.ErrorCode, $"No exam record {recordId}");
            }
            return new GetExamRecord1Result(record.Id, record.CreateTime, record.TerminalDescription, record.OrganizationDescription,
                record.PatientId, record.PatientFirstName, record.PatientLastName, record.ExamId, record.AccessionNumber,
                _server.Seed.ExamDatas.Any(d => d.RecordId == record.Id && d.Carotid3D != null));
        }

        private Message FinishRecord(ServerConnection connection, Message message)
        {
            return SetFinished(connection, FinishRecordRequest.Convert(message).TerminalRecordId, true);
        }

        private Message RecoverRecord(ServerConnection connection, Message message)
        {
            return SetFinished(connection, DeleteFinishedRecordRequest.Convert(message).TerminalRecordId, false);
        }

        /// <summary>
        /// Only a record the account may open, in the other state, changes.
        /// </summary>
        private Message SetFinished(ServerConnection connection, string recordId, bool finished)
        {
            lock (_server.Seed)
            {
                var record = _server.Seed.ExamRecords.FirstOrDefault(r => r.Id == recordId && r.IsOpenableBy(connection.AccountId));
                if (record == null || record.Finished == finished)
                {
                    return new ErrorResult(CloudServer.ErrorCode, $"No exam record {recordId} to {(finished ? "finish" : "recover")}");
                }
                record.Finished = finished;
                return CCR.OK;
            }
        }

        private static bool IsInState(SeedExamRecord record, RecordFilterType filterType)
        {
            switch (filterType)
            {
                case RecordFilterType.ToDo:
                    return !record.Finished;
                case RecordFilterType.Finished:
                    return record.Finished;
                default:
                    return true;
            }
        }

        private static bool Matches(SeedExamRecord record, string keyword)
        {
            return new[] { record.PatientId, record.PatientFirstName, record.PatientLastName, record.ExamId, record.AccessionNumber }
                .Any(v => v != null && v.IndexOf(keyword, StringComparison.OrdinalIgnoreCase) >= 0);
        }
    }
}
