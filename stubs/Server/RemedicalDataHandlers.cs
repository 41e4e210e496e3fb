// Part of the stand-in for the cloud server (see Program.cs).
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using Alsaren.IUS.Common.IO;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Common.Vid2;
using Alsaren.miviVel.Protocol;
using Alsaren.miviVel.Protocol.Infrastructures;
using Alsaren.miviVel.Protocol.Messages.Client.Carotid;
using Alsaren.miviVel.Protocol.Messages.Client.Display;
using Alsaren.miviVel.Protocol.Messages.Client.Remedical;
using Alsaren.miviVel.Protocol.Messages.Client.Remedical.TerminalDataComments;
using Alsaren.miviVel.Protocol.Messages.Client.Remedical.TerminalDatas;
using Alsaren.miviVel.Protocol.Messages.Client.Remedical.TerminialReords;
using Alsaren.miviVel.Protocol.Messages.Common;
using Alsaren.miviVel.Protocol.Messages.Report;
using Alsaren.miviVel.Protocol.Messages.Service;
using Alsaren.miviVel.Protocol.Messages.Service.DeviceDatas;

namespace miviVel.Server
{
    /// <summary>
    /// The images of the exam records (seed ExamDatas) with their comments and carotid 3D models,
    /// whether a record is finished, and the display server: a display channel opens the VID file
    /// of an image from the storage and hands out its frames.
    /// </summary>
    public class RemedicalDataHandlers
    {
        private readonly CloudServer _server;
        private readonly ConcurrentDictionary<string, AlsarenImageData> _channels = new ConcurrentDictionary<string, AlsarenImageData>();

        public RemedicalDataHandlers(CloudServer server)
        {
            _server = server;
        }

        public void Register()
        {
            _server.Handlers[RemedicalTags.GetPatientRecordDatasRequest3.Id] = GetExamDatas;
            _server.Handlers[RemedicalTags.GetTerminalDataTargetUrl.Id] = GetStorageUrl;
            _server.Handlers[RemedicalTags.GetDisplayServerUrl.Id] = GetDisplayServerUrl;
            _server.Handlers[RemedicalTags.CheckFinishedTerminalRecord.Id] = CheckFinished;
            _server.Handlers[RemedicalTags.AddTerminalDataComment.Id] = AddComment;
            _server.Handlers[RemedicalTags.UpdateTerminalDataComment.Id] = UpdateComment;
            _server.Handlers[RemedicalTags.DeleteTerminalDataComment.Id] = DeleteComment;
            _server.Handlers[CarotidTags.GetCarotidStorageUrl.Id] = GetCarotidStorageUrl;
            _server.Handlers[DisplayTags.CreateDisplayChannel.Id] = CreateDisplayChannel;
            _server.Handlers[DisplayTags.GetImage.Id] = GetImage;
            _server.Handlers[DisplayTags.CloseDisplayChannel.Id] = CloseDisplayChannel;
        }

        /// <summary>
        /// Every image of the record; its patient is the record's.
        /// </summary>
        private Message GetExamDatas(ServerConnection connection, Message message)
        {
            var request = GetPatientRecordDatasRequest3.Convert(message);
            var record = _server.Seed.ExamRecords.FirstOrDefault(r => r.Id == request.TerminalRecordId);
            if (record == null)
            {
                return new ErrorResult(CloudServer.ErrorCode, $"No exam record {request.TerminalRecordId}");
            }
            var patient = new ReportPatientInfoMessage(record.Id, record.PatientId, record.PatientFirstName, record.PatientLastName, null, null, null, null,
                new ReportPatientOBInfoMessage(null, null, null, null, null, null, null, null, null, null),
                new ReportPatientGYNInfoMessage(null, null, null, null, null),
                new ReportPatientURInfoMessage(null, null));
            lock (_server.Seed)
            {
                var datas = _server.Seed.ExamDatas.Where(d => d.RecordId == record.Id).OrderBy(d => d.CreateTime)
                    .Select(d => new ImageData2Message(d.Id, d.IsMovie ? VidType.AlsarenVidMovie : VidType.AlsarenVidSingle, d.Application, Token(d.PreviewFileToken),
                        d.CreateTime, new[] { new ImageFileMessage(d.Id + "-file", Token(d.FileToken), ImageQuality.High) }, d.Comments.Select(CommentMessage),
                        d.Carotid3D == null ? null : new Carotid3DInfoMessage(d.Carotid3D.ScanType, Token(d.Carotid3D.SurfaceFileToken),
                            Token(d.Carotid3D.MdlFileToken), d.Carotid3D.ScanDirection), patient))
                    .ToList();
                return new GetPatientRecordDatasSuccess3(datas, !record.Finished);
            }
        }

        private static ImageCommentMessage CommentMessage(SeedComment comment)
        {
            return new ImageCommentMessage(comment.Id, comment.Description, comment.Score, comment.ModifyTime, comment.CreateTime, new UserInfoMessage(comment.AccountId));
        }

        private Message AddComment(ServerConnection connection, Message message)
        {
            var request = AddRecordDataCommentRequest.Convert(message);
            lock (_server.Seed)
            {
                var data = _server.Seed.ExamDatas.FirstOrDefault(d => d.Id == request.TerminalDataId);
                if (data == null || connection.AccountId == null)
                {
                    return new ErrorResult(CloudServer.ErrorCode, $"No image {request.TerminalDataId}");
                }
                var now = DateTime.UtcNow;
                var comment = new SeedComment
                {
                    Id = Guid.NewGuid().ToString("N"),
                    AccountId = connection.AccountId,
                    Description = request.Comment,
                    Score = request.Score,
                    CreateTime = now,
                    ModifyTime = now
                };
                data.Comments.Add(comment);
                return new AddRecordDataCommentSuccess(CommentMessage(comment));
            }
        }

        private Message UpdateComment(ServerConnection connection, Message message)
        {
            var request = UpdateRecordDataCommentRequest.Convert(message);
            lock (_server.Seed)
            {
                var comment = FindOwnComment(connection, request.CommentId);
                if (comment == null)
                {
                    return new ErrorResult(CloudServer.ErrorCode, $"No comment {request.CommentId} of the account");
                }
                comment.Description = request.Comment;
                comment.Score = request.Score;
                comment.ModifyTime = DateTime.UtcNow;
                return new UpdateRecordDataCommentSuccess(comment.ModifyTime);
            }
        }

        private Message DeleteComment(ServerConnection connection, Message message)
        {
            var commentId = DeleteRecordDataCommentRequest.Convert(message).CommentId;
            lock (_server.Seed)
            {
                var comment = FindOwnComment(connection, commentId);
                if (comment == null)
                {
                    return new ErrorResult(CloudServer.ErrorCode, $"No comment {commentId} of the account");
                }
                _server.Seed.ExamDatas.First(d => d.Comments.Contains(comment)).Comments.Remove(comment);
                return CCR.OK;
            }
        }

        /// <summary>
        /// Only its writer changes or deletes a comment.
        /// </summary>
        private SeedComment FindOwnComment(ServerConnection connection, string commentId)
        {
            return _server.Seed.ExamDatas.SelectMany(d => d.Comments).FirstOrDefault(c => c.Id == commentId && c.AccountId == connection.AccountId);
        }

        /// <summary>
        /// A file token is "storage server/file name"; the storage holds the file by its name.
        /// </summary>
        private string Token(string fileName)
        {
            return $"127.0.0.1:{_server.Port}/{fileName}";
        }

        private Message GetStorageUrl(ServerConnection connection, Message message)
        {
            return new GetTerminalDataTargetUrlResult($"127.0.0.1:{_server.Port}");
        }

        private Message GetCarotidStorageUrl(ServerConnection connection, Message message)
        {
            return new GetCarotidStorageUrlResult($"127.0.0.1:{_server.Port}");
        }

        private Message GetDisplayServerUrl(ServerConnection connection, Message message)
        {
            return new GetDisplayServerUrlResult($"127.0.0.1:{_server.Port}");
        }

        private Message CheckFinished(ServerConnection connection, Message message)
        {
            var request = CheckFinishedRecordRequest.Convert(message);
            var record = _server.Seed.ExamRecords.FirstOrDefault(r => r.Id == request.TerminalRecordId);
            return record != null && record.Finished ? (Message)CCR.OK : new ErrorResult(CloudServer.ErrorCode, "Not finished");
        }

        /// <summary>
        /// The VID file is read from the storage into a file of its own for the channel.
        /// </summary>
        private Message CreateDisplayChannel(ServerConnection connection, Message message)
        {
            var request = CreateDisplayChannelRequest.Convert(message);
            var content = _server.Files.Get(request.FileToken);
            if (content == null)
            {
                return new ErrorResult(CloudServer.ErrorCode, $"No file {request.FileToken}");
            }
            var channelId = Guid.NewGuid().ToString("N");
            var path = Path.Combine(Path.GetTempPath(), $"miviVel-display-{channelId}.vid");
            File.WriteAllBytes(path, content);
            var imageData = new AlsarenImageData(path, OperationMode.Open);
            _channels[channelId] = imageData;
            return new CreateDisplayChannelSuccess(channelId, new ByteBuffer(imageData.Probe.ToBytes()), imageData.ImageCount);
        }

        private Message GetImage(ServerConnection connection, Message message)
        {
            var request = GetImageRequest.Convert(message);
            AlsarenImageData imageData;
            if (!_channels.TryGetValue(request.ChannelId, out imageData) || request.ImageIndex < 0 || request.ImageIndex >= imageData.ImageCount)
            {
                return new ErrorResult(CloudServer.ErrorCode, $"No image {request.ImageIndex} in channel {request.ChannelId}");
            }
            return new GetImageSuccess(request.ImageIndex, imageData.GetImage(request.ImageIndex).ToBytes());
        }

        private Message CloseDisplayChannel(ServerConnection connection, Message message)
        {
            var request = CloseDisplayChannelRequest.Convert(message);
            AlsarenImageData imageData;
            if (_channels.TryRemove(request.ChannelId, out imageData))
            {
                imageData.Dispose();
            }
            return CCR.OK;
        }
    }
}
