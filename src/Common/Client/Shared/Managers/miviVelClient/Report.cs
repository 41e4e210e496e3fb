/*
 * Works with reports on the server for one account: it sends report requests over a shared
 * ClientLeaf, converts between protocol messages and report entities, and moves image files to and
 * from a storage server. It handles two report models: an older ReportInfo with fixed fields and
 * patient data, and the newer Shared.Models.ReportInfo, which holds a dictionary of element tags
 * to values plus a template serialized as JSON. Initialize must run first. It stores the account
 * id and the leaf, and gives the same leaf to a nested cache that asks the server for report
 * server addresses the first time one is looked up. Downloads fetch the report record first, then
 * fill every image and signature buffer by reading files from the default storage server, while
 * uploads open a short-lived leaf for each file and close it again. Add and update calls log
 * failures and return an empty string, and the list and download calls throw
 * InvalidOperationException when no success reply converts.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;
using Newtonsoft.Json;
using Alsaren.IUS.Common.IO;
using Alsaren.IUS.Common.Log;
using Alsaren.IUS.Common.Transfer;
using Alsaren.IUS.Common.Network.Leaf;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Report;
using Alsaren.miviVel.Common.Storage;
using Alsaren.miviVel.Protocol;
using Alsaren.miviVel.Protocol.Infrastructures;
using Alsaren.miviVel.Protocol.Messages.Client.Remedical.Reports;
using Alsaren.miviVel.Protocol.Messages.Client.Storage;
using Alsaren.miviVel.Protocol.Messages.Report;
using Alsaren.miviVel.Report.Shared.Interfaces;
using Alsaren.miviVel.Report.Shared.Models;
using System.IO;
using Alsaren.IUS.Common.Network.Tcp;
using System.Text;
using ReportInfo = Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Report.ReportInfo;
using NewUpdateReportRequest = Alsaren.miviVel.Protocol.Messages.Client.Remedical.Reports.NewUpdateReportRequest;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.miviVelClient
{
    /// <summary>
    /// Every request method relies on the leaf and account id that Initialize stores, so an
    /// instance is unusable between construction and Initialize, and again after Dispose.
    /// </summary>
    public class Report : IReport
    {
        /// <summary>
        /// Carries every report request and is passed to the server address cache. File uploads do
        /// not use it; they create their own leaf through LeafCreator.
        /// </summary>
        private ClientLeaf _clientLeaf;

        /// <summary>
        /// Sent with add, update and list requests. Downloads by id or by code send only the id or
        /// the code.
        /// </summary>
        private string _accountId;

        /// <summary>
        /// Server addresses for this instance, fetched lazily over _clientLeaf on the first lookup.
        /// Dispose empties it.
        /// </summary>
        private readonly RecportUrlsCache _recportUrlsCache = new RecportUrlsCache();

        /// <summary>
        /// Must be called before any other member. The cache gets the same leaf, so the server list
        /// request travels over the connection that report requests use.
        /// </summary>
        public void Initialize(string accountId, ClientLeaf clientLeaf)
        {
            _clientLeaf = clientLeaf;
            _accountId = accountId;

            _recportUrlsCache.Initialize(_clientLeaf);
        }

        /// <summary>
        /// Builds a single-mode leaf with a fresh LeafIdContext from a "host:port" string. For
        /// example, "server:9000" splits into ip "server" and port 9000. A string without a colon
        /// throws IndexOutOfRangeException, and a port that is not numeric makes Convert.ToInt32
        /// throw.
        /// </summary>
        ClientLeaf LeafCreator(string url)
        {
            var urlStrings = url.Split(':');
            var ip = urlStrings[0];
            var port = Convert.ToInt32(urlStrings[1]);
            return new ClientLeaf(new LeafIdContext(), LeafMode.Single, new TcpCreator(ip, port));
        }

        /// <summary>
        /// Sends GetReportRequest on the shared leaf and converts the reply to the older entity.
        /// GetReportInfo then fetches each image and the signature from storage synchronously, one
        /// request per file.
        /// </summary>
        public ReportInfo DownloadReportById(string reportId)
        {
            //注意：需要在创建leaf的地方设置 LeafIdContext才可以互传message
            var request = new GetReportRequest(reportId);
            var response = GetReportSuccess.Convert(_clientLeaf.Send(request));
            if (response != null)
            {
                // The reply carries the report as a DictionaryMessage, which the converter casts
                // to ReportInfoMessage before copying its fields.
                var reportInfo = ConvertReportInfoMessageToEntity(response.ReportInfo);
                return GetReportInfo(reportInfo);
            }
            // Reached only when the reply does not convert to GetReportSuccess.
            throw new System.InvalidOperationException("Can't get report");
        }

        /// <summary>
        /// Async form of DownloadReportById. The record request and every file fetch are awaited in
        /// turn, so a report with three images and a signature makes five sequential round trips.
        /// </summary>
        public async Task<ReportInfo> DownloadReportByIdAsync(string reportId)
        {
            //注意：需要在创建leaf的地方设置 LeafIdContext才可以互传message
            var request = new GetReportRequest(reportId);
            var response = GetReportSuccess.Convert(await _clientLeaf?.SendAsync(request));
            if (response != null)
            {
                var reportInfo = ConvertReportInfoMessageToEntity(response.ReportInfo);
                return await GetReportInfoAsync(reportInfo);
            }
            throw new System.InvalidOperationException("Can't get report");
        }

        /// <summary>
        /// Same flow as DownloadReportById, but the report is located by its download code through
        /// GetReportByCodeRequest.
        /// </summary>
        public ReportInfo DownloadReportByCode(string downloadCode)
        {
            //注意：需要在创建leaf的地方设置 LeafIdContext才可以互传message
            var request = new GetReportByCodeRequest(downloadCode);
            var response = GetReportSuccess.Convert(_clientLeaf.Send(request));
            if (response != null)
            {
                var reportInfo = ConvertReportInfoMessageToEntity(response.ReportInfo);
                return GetReportInfo(reportInfo);
            }
            throw new System.InvalidOperationException("Can't get report by reportcode");
        }

        /// <summary>
        /// Async form of DownloadReportByCode. The file fetches are awaited one after another
        /// through GetReportInfoAsync.
        /// </summary>
        public async Task<ReportInfo> DownloadReportByCodeAsync(string downloadCode)
        {
            //注意：需要在创建leaf的地方设置 LeafIdContext才可以互传message
            var request = new GetReportByCodeRequest(downloadCode);
            var response = GetReportSuccess.Convert(await _clientLeaf.SendAsync(request));
            if (response != null)
            {
                var reportInfo = ConvertReportInfoMessageToEntity(response.ReportInfo);
                return await GetReportInfoAsync(reportInfo);
            }
            throw new System.InvalidOperationException("Can't get report by reportcode");
        }

        /// <summary>
        /// Fills the buffers of the given entity in place and returns the same object. Each image
        /// name and the signature name, when present, are read from the default storage server. A
        /// file that comes back neither as a ByteBuffer nor as a FileBuffer gives a zero-length
        /// buffer, not null.
        /// </summary>
        ReportInfo GetReportInfo(ReportInfo reportInfo)
        {
            foreach (var image in reportInfo.Images)
            {
                var fileContents = GetFile(image.Name);
                image.ImageBuffer = new ByteBuffer(fileContents);
            }
            if (reportInfo.DigitalSignature != null)
            {
                var fileContents = GetFile(reportInfo.DigitalSignature.Name);
                reportInfo.DigitalSignature.ImageBuffer = new ByteBuffer(fileContents);
            }
            return reportInfo;
        }

        /// <summary>
        /// Async form of GetReportInfo. Each GetFileAsync is awaited before the next starts, so
        /// images load strictly in order.
        /// </summary>
        async Task<ReportInfo> GetReportInfoAsync(ReportInfo reportInfo)
        {
            foreach (var imageInfo in reportInfo.Images)
            {
                var fileContents = await GetFileAsync(imageInfo.Name);
                imageInfo.ImageBuffer = new ByteBuffer(fileContents);
            }
            if (reportInfo.DigitalSignature != null)
            {
                var fileContents = await GetFileAsync(reportInfo.DigitalSignature.Name);
                reportInfo.DigitalSignature.ImageBuffer = new ByteBuffer(fileContents);
            }
            return reportInfo;
        }

        //new
        public async Task<IEnumerable<Alsaren.miviVel.Report.Shared.Models.ReportInfo>> NewGetReportsAsync(string terminalRecordId)
        {
            // Lists the reports of one terminal record in the newer model. The account id goes
            // with the request, as in the older GetReports.
            var request = new NewGetReportsRequest(_accountId, terminalRecordId);
            var response = NewGetReportsSuccess.Convert(await _clientLeaf.SendAsync(request));
            if (response != null)
            {
                var entities = new List<Alsaren.miviVel.Report.Shared.Models.ReportInfo>();
                foreach (var messageInfo in response.Reports)
                {
                    var entity = NewConvertReportInfoMessageToEntity(messageInfo);
                    entities.Add(entity);
                }
                // Sorts newest first by the UpdateTime element. OrderByDescending is deferred, so
                // the sort runs when the caller enumerates. Each entity must then hold an
                // UpdateTime element whose value is a DateTime; a missing key throws
                // KeyNotFoundException and a null or other value fails the cast.
                return entities.OrderByDescending(x => (DateTime)x.ElementValues[ElementTag.UpdateTime].GetValue());
            }
            else
            {
                throw new InvalidOperationException("GetReports fail.");
            }
        }

        /// <summary>
        /// Reads one file by name from the DefaultStorageServer address. The first lookup may
        /// trigger the cache's server list request. StorageHelper returns either an in-memory
        /// ByteBuffer, whose bytes are returned, or a FileBuffer backed by a file on disk, which is
        /// read whole and then deleted.
        /// </summary>
        public byte[] GetFile(string fileName)
        {
            var creator = new TcpCreator(_recportUrlsCache.GetServerInfo(ReportServerType.DefaultStorageServer));
            // Starting value, so a buffer of any other type yields an empty array rather than
            // null.
            var fileBytes = new byte[0];
            var imageBuffer = StorageHelper.GetFile(creator, fileName);
            var buffer = imageBuffer as ByteBuffer;
            if (buffer != null)
            {
                fileBytes = buffer.GetBytes();
            }
            else
            {
                var fileBuffer = imageBuffer as FileBuffer;
                if (fileBuffer != null)
                {
                    // Reads from offset 0 for the whole Size, so the returned array holds the full
                    // file content before the file is removed.
                    fileBytes = fileBuffer.ReadBytes(0, fileBuffer.Size);
                    // Deleted only after ReadBytes has copied the content; deleting first would
                    // leave nothing to read.
                    fileBuffer.DeleteFile();
                    Logger.WriteLineWarn($" Get file size large than 4M(Report) fileName {fileName} ,it shoud be fileBuffer");
                }
            }
            return fileBytes;
        }

        public async Task<byte[]> GetFileAsync(string fileName)
        {
            // Creates the storage connection and awaits the fetch in one step; the rest matches
            // GetFile.
            var imageBuffer = await StorageHelper.GetFileAsync(new TcpCreator(_recportUrlsCache.GetServerInfo(ReportServerType.DefaultStorageServer)), fileName);
            var fileBytes = new byte[0];
            var buffer = imageBuffer as ByteBuffer;
            if (buffer != null)
            {
                fileBytes = buffer.GetBytes();
            }
            else
            {
                var fileBuffer = imageBuffer as FileBuffer;
                if (fileBuffer != null)
                {
                    // As in GetFile, the file-backed buffer is read completely before DeleteFile
                    // removes it.
                    fileBytes = fileBuffer.ReadBytes(0, fileBuffer.Size);
                    fileBuffer.DeleteFile();
                    Logger.WriteLineWarn($" Get file size large than 4M(Report GetFileAsync) fileName {fileName} ,it shoud be fileBuffer");
                }
            }

            return fileBytes;
        }

        /// <summary>
        /// Uploads bytes to the storage server on a dedicated leaf and returns the file token the
        /// server assigns. It returns null when the reply is not a StoreFileSuccess or when any
        /// exception occurs; the exception is logged, not rethrown.
        /// </summary>
        public string StoreFile(byte[] imageBytes)
        {
            ClientLeaf clientLeaf = null;
            try
            {
                // The cached DefaultStorageServer string must have the "host:port" form that
                // LeafCreator splits.
                clientLeaf = LeafCreator(_recportUrlsCache.GetServerInfo(ReportServerType.DefaultStorageServer));

                // Copies imageBytes into a new array of the same length through the stream, so the
                // request owns its own array. A null imageBytes makes the MemoryStream constructor
                // throw ArgumentNullException, which the catch logs before the method returns
                // null.
                using (MemoryStream stream = new MemoryStream(imageBytes))
                {
                    int length = (int)stream.Length;
                    byte[] file = new byte[length];
                    stream.Read(file, 0, length);

                    var inputBuffer = new ByteBuffer(file);
                    // A token is applied on the new leaf and passed with the request, unlike the
                    // shared-leaf calls, which send without one.
                    var token = clientLeaf.ApplyToken();
                    var response = StoreFileSuccess.Convert(clientLeaf.Send(token, new StoreFileRequest(inputBuffer, 0, 1)));
                    if (response != null)
                    {
                        return response.FileToken;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"Store file failed: error:{ex}");
            }
            finally
            {
                // Runs on success, failure and the early return alike. The null check covers a
                // failure in the address lookup or in LeafCreator before the leaf exists.
                clientLeaf?.Close();
            }
            // Reached when the reply did not convert to StoreFileSuccess or when an exception was
            // caught.
            return null;
        }

        /// <summary>
        /// Async form of StoreFile with the same token, cleanup and null-on-failure rules. Only the
        /// send is awaited.
        /// </summary>
        public async Task<string> StoreFileAsync(byte[] imageBytes)
        {
            ClientLeaf clientLeaf = null;
            try
            {
                var recportUrlsCache = _recportUrlsCache.GetServerInfo(ReportServerType.DefaultStorageServer);
                clientLeaf = LeafCreator(recportUrlsCache);

                using (MemoryStream stream = new MemoryStream(imageBytes))
                {
                    int length = (int)stream.Length;
                    byte[] file = new byte[length];
                    stream.Read(file, 0, length);

                    var inputBuffer = new ByteBuffer(file);
                    var token = clientLeaf.ApplyToken();
                    // The await sits inside the try, so a failed async send is caught and logged
                    // like a synchronous one.
                    var response = StoreFileSuccess.Convert(await clientLeaf.SendAsync(token, new StoreFileRequest(inputBuffer, 0, 1)));
                    if (response != null)
                    {
                        return response.FileToken;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"Store file failed: error:{ex}");
            }             
            finally
            {
                clientLeaf?.Close();
            }
            return null;
        }

        /// <summary>
        /// Converts the older entity and sends AddReportRequest with the account id and terminal
        /// record id. It returns the report code from the reply. Any exception, including one
        /// thrown during conversion, is logged and turned into string.Empty, so callers detect
        /// failure by an empty result.
        /// </summary>
        public string AddReport(string terminalRecordId, ReportInfo reportInfo)
        {
            try
            {
                var pbReportInfo = ConvertEntityToReportInfoMessage(reportInfo);
                var request = new AddReportRequest(_accountId, terminalRecordId, pbReportInfo);
                var response = AddReportSuccess.Convert(_clientLeaf.Send(request));
                if (response != null)
                {
                    return response.ReportCode;
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"StoreReport exception: {ex}");
            }
            return string.Empty;
        }

        //new
        public string NewAddReport(string terminalRecordId, Alsaren.miviVel.Report.Shared.Models.ReportInfo reportInfo)
        {
            // Adds a newer-model report. The conversion produces a NewReportInfoMessage, but the
            // reply is read with the same AddReportSuccess type as the older add, and failures
            // again return string.Empty.
            try
            {
                var pbReportInfo = ConvertToNewReportInfoMessage(reportInfo);
                var request = new NewAddReportRequest(_accountId, terminalRecordId, pbReportInfo);
                var response = AddReportSuccess.Convert(_clientLeaf.Send(request));
                if (response != null)
                {
                    return response.ReportCode;
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"StoreReport exception: {ex}");
            }            
            return string.Empty;
        }
        //new
        public string NewUpdateReport(string terminalRecordId, Alsaren.miviVel.Report.Shared.Models.ReportInfo reportInfo)
        {
            // Updates a newer-model report through NewUpdateReportRequest. The reply is read as
            // UpdateReportSuccess, and a failure is logged and returns string.Empty.
            try
            {
                var pbReportInfo = ConvertToNewReportInfoMessage(reportInfo);
                var request = new NewUpdateReportRequest(_accountId, terminalRecordId, pbReportInfo);
                var response = UpdateReportSuccess.Convert(_clientLeaf.Send(request));
                if (response != null)
                {
                    return response.ReportCode;
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"UpdateReport exception: {ex}");
            }           
            return string.Empty;
        }

        /// <summary>
        /// Builds the newer wire message from three parts: one ReportElementMessage for each
        /// element whose value has a message mapping, the template as JSON, and the preview images.
        /// Elements whose value maps to null are dropped without notice.
        /// </summary>
        private NewReportInfoMessage ConvertToNewReportInfoMessage(Alsaren.miviVel.Report.Shared.Models.ReportInfo reportInfo)
        {
            //element values
            var reportElementMessages = new List<ReportElementMessage>();
            foreach (var kvp in reportInfo.ElementValues)
            {
                var pbElementTag = new ReportElementTagMessage(kvp.Key.Id, kvp.Key.Name);
                var pbIElementValue = GetElementValueMessage(kvp.Value);
                // Null comes back for unmapped types, for a DateTime without a value, and for
                // empty image or string lists. Those elements are left out of the message.
                if (pbIElementValue != null)
                {
                    var pbElement = new ReportElementMessage(pbElementTag, pbIElementValue);
                    reportElementMessages.Add(pbElement);
                }
            }
            //template
            string templateContent;
            var serializer = new Alsaren.miviVel.Report.Shared.Models.ReportTemplateJsonSerializer();
            // NewConvertReportInfoMessageToEntity deserializes this JSON with the same serializer
            // type, so the two directions stay symmetric.
            templateContent = serializer.GetSerializeJson(reportInfo.Template);
            //preview images
            var pbPreviewImages = reportInfo.PreviewImages.Select(i => new ReportImageInfoMessage(i.Name, (int)i.Type, string.Empty));

            var pbReportInfo = new NewReportInfoMessage(
                reportInfo.Id,
                templateContent,
                reportElementMessages,
                pbPreviewImages);
            return pbReportInfo;
        }

        /// <summary>
        /// Maps one element value to its message type. Each type check runs on its own rather than
        /// in an else-if chain, so if a value matched several types, the last match would win.
        /// Returns null when no check matches.
        /// </summary>
        private ReportBaseElementValueMessage GetElementValueMessage(IElementValue elementValue)
        {
            ReportBaseElementValueMessage reportBaseElementValueMessage = null;
            var textElementValue = elementValue as TextElementValue;
            if (textElementValue != null)
            {
                reportBaseElementValueMessage = new ReportTextElementValueMessage(textElementValue.Value);
            }
            var dateTimeElementValue = elementValue as DateTimeElementValue;
            if (dateTimeElementValue != null)
            {
                // A DateTime with no value produces no message. The float and integer branches
                // below send 0 instead.
                if (dateTimeElementValue.Value.HasValue)
                {
                    reportBaseElementValueMessage = new ReportDateTimeElementValueMessage(dateTimeElementValue.Value.Value);
                }
            }
            var floatElementValue = elementValue as FloatElementValue;
            if (floatElementValue != null)
            {
                // A missing float is sent as 0f, so after a round trip it reads back as 0, not as
                // empty.
                var floatValue = 0f;
                if (floatElementValue.Value.HasValue)
                {
                    floatValue = floatElementValue.Value.Value;
                }
                reportBaseElementValueMessage = new ReportFloatElementValueMessage(floatValue);
            }
            var integerElementValue = elementValue as IntegerElementValue;
            if (integerElementValue != null)
            {
                var integerValue = 0;
                if (integerElementValue.Value.HasValue)
                {
                    integerValue = integerElementValue.Value.Value;
                }
                reportBaseElementValueMessage = new ReportIntegerElementValueMessage(integerValue);
            }
            var bufferImageValue = elementValue as BufferImageValue;
            if (bufferImageValue != null)
            {
                reportBaseElementValueMessage = new ReportBufferImageElementValueMessage(bufferImageValue.Value);
            }
            var fileImageValue = elementValue as FileImageValue;
            if (fileImageValue != null)
            {
                reportBaseElementValueMessage = new ReportFileElementValueMessage(fileImageValue.Value,fileImageValue.ExamDataId);
            }
            var imageListElementValue = elementValue as ImageListElementValue;
            if (imageListElementValue != null)
            {
                // An empty list produces null, and ConvertToNewReportInfoMessage then leaves the
                // element out.
                if (imageListElementValue.Value.Any())
                {
                    var fileValues = new List<ReportFileElementValueMessage>();
                    // Only FileImageValue entries are sent. OfType skips any other image value
                    // kind in the list, along with its content.
                    foreach (var imageValue in imageListElementValue.Value.OfType<FileImageValue>())
                    {
                        fileValues.Add(new ReportFileElementValueMessage(imageValue.Value, imageValue.ExamDataId));
                    }
                    reportBaseElementValueMessage = new ReportImageListElementValueMessage(fileValues);
                }
            }
            var stringListElementValue = elementValue as StringListElementValue;
            if (stringListElementValue != null)
            {
                if (stringListElementValue.Value.Any())
                {
                    var textValues = new List<ReportTextElementValueMessage>();
                    // Entries are copied only when the underlying collection is exactly a
                    // List<TextElementValue>. Otherwise a string-list message with no entries is
                    // sent.
                    var textElementValues = stringListElementValue.Value as List<TextElementValue>;
                    if (textElementValues != null)
                    {
                        foreach (var textValue in textElementValues)
                        {
                            textValues.Add(new ReportTextElementValueMessage(textValue.Value));
                        }
                    }
                    reportBaseElementValueMessage = new ReportStringListElementValueMessage(textValues);
                }
            }
            return reportBaseElementValueMessage;
        }

        /// <summary>
        /// Async form of AddReport, with the same conversion, empty-string-on-failure rule and
        /// logging.
        /// </summary>
        public async Task<string> AddReportAsync(string terminalRecordId, ReportInfo reportInfo)
        {
            try
            {
                var pbReportInfo = ConvertEntityToReportInfoMessage(reportInfo);
                var request = new AddReportRequest(_accountId, terminalRecordId, pbReportInfo);
                var response = AddReportSuccess.Convert(await _clientLeaf.SendAsync(request));
                if (response != null)
                {
                    return response.ReportCode;
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"StoreReport exception: {ex}");
            }
            return string.Empty;
        }

        /// <summary>
        /// Sends UpdateReportRequest built from the older entity and returns the report code. Any
        /// exception is logged and string.Empty is returned.
        /// </summary>
        public string UpdateReport(string terminalRecordId, ReportInfo reportInfo)
        {
            try
            {
                var pbReportInfo = ConvertEntityToReportInfoMessage(reportInfo);
                var request = new UpdateReportRequest(_accountId, terminalRecordId, pbReportInfo);
                var response = UpdateReportSuccess.Convert(_clientLeaf.Send(request));
                if (response != null)
                {
                    return response.ReportCode;
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"UpdateReport exception: {ex}");
            }
            return string.Empty;
        }

        /// <summary>
        /// Async form of UpdateReport. Awaiting inside the try means network failures are also
        /// logged and returned as an empty string.
        /// </summary>
        public async Task<string> UpdateReportAsync(string terminalRecordId, ReportInfo reportInfo)
        {
            try
            {
                var pbReportInfo = ConvertEntityToReportInfoMessage(reportInfo);
                var request = new UpdateReportRequest(_accountId, terminalRecordId, pbReportInfo);
                var response = UpdateReportSuccess.Convert(await _clientLeaf.SendAsync(request));
                if (response != null)
                {
                    return response.ReportCode;
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"UpdateReport exception: {ex}");
            }
            return string.Empty;
        }

        /// <summary>
        /// Lists older-model reports for a record in the order the server returns them. Unlike
        /// GetReportsAsync, it does not set RecordId on the entities.
        /// </summary>
        public IEnumerable<ReportInfo> GetReports(string terminalRecordId)
        {
            var request = new GetReportsRequest(_accountId, terminalRecordId);
            var response = GetReportsSuccess.Convert(_clientLeaf.Send(request));
            if (response != null)
            {
                var entities = new List<ReportInfo>();
                foreach (var messageInfo in response.Reports)
                {
                    var entity = ConvertReportInfoMessageToEntity(messageInfo);
                    entities.Add(entity);
                }
                return entities;
            }
            else
            {
                throw new InvalidOperationException("GetReports fail.");
            }
        }

        //new
        public IEnumerable<Alsaren.miviVel.Report.Shared.Models.ReportInfo> NewGetReports(string terminalRecordId)
        {
            // Synchronous form of NewGetReportsAsync, with the same deferred newest-first sort by
            // the UpdateTime element.
            var request = new NewGetReportsRequest(_accountId, terminalRecordId);
            var response = NewGetReportsSuccess.Convert(_clientLeaf.Send(request));
            if (response != null)
            {
                var entities = new List<Alsaren.miviVel.Report.Shared.Models.ReportInfo>();
                foreach (var messageInfo in response.Reports)
                {
                    var entity = NewConvertReportInfoMessageToEntity(messageInfo);
                    entities.Add(entity);
                }
                return entities.OrderByDescending(x => (DateTime)x.ElementValues[ElementTag.UpdateTime].GetValue());
            }
            else
            {
                throw new InvalidOperationException("GetReports fail.");
            }
        }

        /// <summary>
        /// Async form of GetReports. It also stamps each entity with the terminalRecordId it was
        /// requested for.
        /// </summary>
        public async Task<IEnumerable<ReportInfo>> GetReportsAsync(string terminalRecordId)
        {
            var request = new GetReportsRequest(_accountId, terminalRecordId);
            var response = GetReportsSuccess.Convert(await _clientLeaf.SendAsync(request));
            if (response != null)
            {
                var entities = new List<ReportInfo>();
                foreach (var messageInfo in response.Reports)
                {
                    var entity = ConvertReportInfoMessageToEntity(messageInfo);
                    // The converter does not fill RecordId from the message, so it is copied here
                    // from the argument.
                    entity.RecordId = terminalRecordId;
                    entities.Add(entity);
                }
                return entities;
            }
            else
            {
                throw new System.InvalidOperationException("GetReports fail.");
            }
        }

        /// <summary>
        /// Returns null when the message is not a ReportInfoMessage. Otherwise it copies the scalar
        /// fields, the image list, the signature, and the patient data with its obstetric,
        /// gynecological and urology parts, each part only when the message carries it.
        /// </summary>
        ReportInfo ConvertReportInfoMessageToEntity(DictionaryMessage message)
        {
            var _reportMessage = message as ReportInfoMessage;

            if (_reportMessage != null)
            {

                var reportInfo = new ReportInfo
                {
                    Id = _reportMessage.Id,
                    Age = _reportMessage.Age,
                    TerminalName = _reportMessage.TerminalName,
                    ExamId = _reportMessage.ExamId,
                    AccessionNumber = _reportMessage.AccessionNumber,
                    Template = _reportMessage.TemplateName,
                    Title = _reportMessage.Title,
                    ExamDate = _reportMessage.ExamDate,
                    UpdateTime = _reportMessage.UpdateTime,
                    CreateTime = _reportMessage.CreateTime,
                    Descriptions = _reportMessage.Descriptions,
                    Summaries = _reportMessage.Summaries,
                    OperatorPhysician = _reportMessage.OperatorPhysician,
                    PerformingPhysician = _reportMessage.PerformingPhysician,
                    ReferringPhysician = _reportMessage.ReferringPhysician,
                    CreateUserId = _reportMessage.CreateUserId,
                };
                foreach (var item in _reportMessage.Images)
                {
                    // Each image keeps its name, type and ExamDataId, so GetReportInfo can later
                    // fetch its content by name.
                    reportInfo.Images.Add(new Alsaren.miviVel.Report.Shared.Models.ImageInfo() { Name = item.Name, Type = item.Type, ExamDataId = item.ExamDataId });
                }

                if (_reportMessage.DigitalSignature != null)
                {
                    // The signature keeps only name and type; its ExamDataId is not copied.
                    reportInfo.DigitalSignature = new Alsaren.miviVel.Report.Shared.Models.ImageInfo()
                    {
                        Name =
                            _reportMessage.DigitalSignature.Name,
                        Type =
                            _reportMessage.DigitalSignature.Type
                    };
                }
                // With no patient data in the message, PatientInfo keeps whatever the new
                // ReportInfo defaults to.
                if (_reportMessage.PatientInfo != null)
                {
                    var _patientInfo = _reportMessage.PatientInfo;
                    var patientInfo = new PatientInfo
                    {
                        PatientId = _patientInfo.PatientId,
                        FirstName = _patientInfo.FirstName,
                        LastName = _patientInfo.LastName,
                        Birthday = _patientInfo.Birthday,
                        IsMale = _patientInfo.IsMale,
                    };

                    if (_patientInfo.PatientObInfo != null)
                    {
                        var patientOBIfo = new PatientOBInfo
                        {
                            AB = _patientInfo.PatientObInfo.AB,
                            BBT = _patientInfo.PatientObInfo.BBT,
                            Ectopic = _patientInfo.PatientObInfo.Ectopic,
                            EstimateDueDate = _patientInfo.PatientObInfo.EstimateDueDate,
                            FetusNumber = _patientInfo.PatientObInfo.FetusNumber,
                            GestationalAge = _patientInfo.PatientObInfo.GestationalAge,
                            GestationalAgeOrigin = _patientInfo.PatientObInfo.GestationalAgeOrigin,
                            Gravida = _patientInfo.PatientObInfo.Gravida,
                            LMP = _patientInfo.PatientObInfo.LMP,
                            Para = _patientInfo.PatientObInfo.Para
                        };
                        patientInfo.PatientObInfo = patientOBIfo;
                    }

                    if (_patientInfo.PatientGynInfo != null)
                    {
                        var patientGynInfo = new PatientGYNInfo
                        {
                            AB = _patientInfo.PatientGynInfo.AB,
                            Ectopic = _patientInfo.PatientGynInfo.Ectopic,
                            Gravida = _patientInfo.PatientGynInfo.Gravida,
                            LMP = _patientInfo.PatientGynInfo.LMP,
                            Para = _patientInfo.PatientGynInfo.Para
                        };
                        patientInfo.PatientGynInfo = patientGynInfo;
                    }

                    if (_patientInfo.PatientUrInfo != null)
                    {
                        var patientUrInfo = new PatientURInfo
                        {
                            PPSACoefficient = _patientInfo.PatientUrInfo.PPSACoefficient,
                            PSA = _patientInfo.PatientUrInfo.PSA
                        };
                        patientInfo.PatientUrInfo = patientUrInfo;
                    }

                    reportInfo.PatientInfo = patientInfo;
                }

                return reportInfo;
            }
            else
            {
                return null;
            }
        }

        //new
        Alsaren.miviVel.Report.Shared.Models.ReportInfo NewConvertReportInfoMessageToEntity(DictionaryMessage message)
        {
            // Returns null when the message is not a NewReportInfoMessage. Otherwise it rebuilds
            // the element dictionary, skipping values it cannot map, makes sure a ReportType
            // element exists, converts date values to local time and deserializes the template.
            var _reportMessage = message as NewReportInfoMessage;
            if (_reportMessage != null)
            {
                var reportInfo = new Alsaren.miviVel.Report.Shared.Models.ReportInfo();
                var serializer = new Alsaren.miviVel.Report.Shared.Models.ReportTemplateJsonSerializer();
                var templateDocument = serializer.DeSerializeJson(_reportMessage.Template);
                reportInfo.Id = _reportMessage.Id;
                var elementValues = new Dictionary<ElementTag, IElementValue>();
                foreach (var messageInfo in _reportMessage.ReportElementValues)
                {
                    // Each tag is rebuilt from the wire id and name with the flag true and type
                    // General, whatever the sender's tag had. If two entries produce equal keys,
                    // Dictionary.Add throws.
                    var elementTag = new ElementTag(
                        messageInfo.ElementTag.Id,
                        messageInfo.ElementTag.Name,
                        true,
                        ElementTagType.General);
                    var elementValue = GetIElementValueFromMessage(messageInfo.ElementValue);
                    // An unmapped value type is logged with its tag id and skipped, so one unknown
                    // element does not fail the whole report.
                    if (elementValue==null)
                    {
                        Logger.WriteLineError($"NewReportInfoMessage To ReportInfo no found elementValue,ElementTag:{messageInfo.ElementTag.Id}");
                        continue;
                    }
                    elementValues.Add(elementTag, elementValue);
                }
                // Matches by tag id rather than by key equality, and adds a RemoteReport text
                // value only when no ReportType element came from the server.
                if (elementValues.Keys.FirstOrDefault(v => v.Id == ElementTag.ReportType.Id) == null)
                {
                    elementValues.Add(ElementTag.ReportType, new TextElementValue(ReportType.RemoteReport.ToString()));
                }

                // Makes each stored time local in place. ToLocalTime shifts a Utc or Unspecified
                // value by the local offset and leaves a Local value unchanged.
                foreach (var item in elementValues.Values.OfType<DateTimeElementValue>().ToList())
                {
                    if (item.Value.HasValue)
                        item.SetValue(item.Value.Value.ToLocalTime());
                }
               
                reportInfo.ElementValues = elementValues;
                reportInfo.Template = templateDocument;
                // Only the name of each preview image is restored; the type is not read back.
                var previewImages = _reportMessage.PreviewImages.Select(i=>new Alsaren.miviVel.Report.Shared.Models.ImageInfo{Name = i.Name});
                reportInfo.PreviewImages = previewImages.ToList();
                return reportInfo;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Reverse of GetElementValueMessage. It is an else-if chain, so the first matching message
        /// type wins, and an unknown type returns null.
        /// </summary>
        IElementValue GetIElementValueFromMessage(ReportBaseElementValueMessage message)
        {
            IElementValue elementValue = null;
            var _textMessage = message as ReportTextElementValueMessage;
            if (_textMessage != null)
            {
                elementValue = new TextElementValue(_textMessage.Text);
            }
            else
            {
                var _dateTimeMessage = message as ReportDateTimeElementValueMessage;
                if (_dateTimeMessage != null)
                {
                    elementValue = new DateTimeElementValue(_dateTimeMessage.Value);
                }
                else
                {
                    var _floatMessage = message as ReportFloatElementValueMessage;
                    if (_floatMessage != null)
                    {
                        elementValue = new FloatElementValue(_floatMessage.Value);
                    }
                    else
                    {
                        var _intMessage = message as ReportIntegerElementValueMessage;
                        if (_intMessage != null)
                        {
                            elementValue = new IntegerElementValue(_intMessage.Value);
                        }
                        else
                        {
                            var _bufferMessage = message as ReportBufferImageElementValueMessage;
                            if (_bufferMessage != null)
                            {
                                elementValue = new BufferImageValue(_bufferMessage.Value);
                            }
                            else
                            {
                                var _fileMessage = message as ReportFileElementValueMessage;
                                if (_fileMessage != null)
                                {
                                    // ExamDataId is copied so a file image keeps its link to exam
                                    // data after the round trip.
                                    elementValue = new FileImageValue(_fileMessage.Value) {ExamDataId = _fileMessage.ExamDataId};
                                }
                                else
                                {
                                    var _bufferListMessage = message as ReportImageListElementValueMessage;
                                    if (_bufferListMessage != null)
                                    {
                                        // Every entry becomes a FileImageValue with its
                                        // ExamDataId, matching the send side, which only sends
                                        // FileImageValue entries.
                                        var bufferImageValueList = new List<IImageElementValue>();
                                        foreach (var fileMessage in _bufferListMessage.Value)
                                        {
                                            bufferImageValueList.Add(new FileImageValue(fileMessage.Value) { ExamDataId = fileMessage.ExamDataId });
                                        }
                                        elementValue = new ImageListElementValue(bufferImageValueList);
                                    }
                                    else
                                    {
                                        var _stringListMessage = message as ReportStringListElementValueMessage;
                                        if (_stringListMessage != null)
                                        {
                                            // Each text message becomes a TextElementValue, so the
                                            // list is a List<TextElementValue> again, the shape
                                            // GetElementValueMessage needs in order to send its
                                            // entries.
                                            var stringList = new List<TextElementValue>();
                                            foreach (var stringLitsMessage in _stringListMessage.Value)
                                            {
                                                stringList.Add(new TextElementValue(stringLitsMessage.Text));
                                            }
                                            elementValue = new StringListElementValue(stringList);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return elementValue;
        }

        /// <summary>
        /// Builds the older wire message. PatientInfo must not be null, because it is dereferenced
        /// directly; the add and update callers catch the resulting exception. A missing OB, GYN or
        /// UR part becomes a default object, so the message always carries all three.
        /// </summary>
        ReportInfoMessage ConvertEntityToReportInfoMessage(ReportInfo reportInfo)
        {
            var patientInfo = reportInfo.PatientInfo;
            var patientOb = patientInfo.PatientObInfo ?? new PatientOBInfo();
            var reportPatientOB = new ReportPatientOBInfoMessage(patientOb.AB, patientOb.Ectopic,
                                                                   patientOb.Gravida, patientOb.LMP, patientOb.Para,
                                                                   patientOb.FetusNumber, patientOb.BBT,
                                                                   patientOb.EstimateDueDate, patientOb.GestationalAge,
                                                                   patientOb.GestationalAgeOrigin);

            var patientGYN = patientInfo.PatientGynInfo ?? new PatientGYNInfo();
            var reportPatientGyn = new ReportPatientGYNInfoMessage(patientGYN.AB, patientGYN.Ectopic,
                patientGYN.Gravida, patientGYN.LMP, patientGYN.Para);

            var patientUr = patientInfo.PatientUrInfo ?? new PatientURInfo();
            var reportPatientUr = new ReportPatientURInfoMessage(patientUr.PPSACoefficient,
                patientUr.PSA);

            var reportPatientInfo = new ReportPatientInfoMessage(
                patientInfo.Id,
            patientInfo.PatientId,
            patientInfo.FirstName,
            patientInfo.LastName,
            patientInfo.Birthday,
            patientInfo.IsMale,
            patientInfo.Height,
            patientInfo.Weight,
            reportPatientOB,
            reportPatientGyn,
            reportPatientUr);
            // A null image list is sent as an empty list.
            var images = reportInfo.Images ?? new List<Alsaren.miviVel.Report.Shared.Models.ImageInfo>();
            var reportImages = new List<ReportImageInfoMessage>();

            foreach (var imageInfo in images)
            {
                var reportImageInfoMessage = new ReportImageInfoMessage(imageInfo.Name, (int)imageInfo.Type,imageInfo.ExamDataId);
                reportImages.Add(reportImageInfoMessage);
            }
            // The signature, when present, is sent with ReportTags.DigitalSignature, which sets it
            // apart from the ordinary images.
            ReportImageInfoMessage reportDigitalSignatureImageInfoMessage =
                reportInfo.DigitalSignature == null
                    ? null
                    : new ReportImageInfoMessage(reportInfo.DigitalSignature.Name,
                        (int)reportInfo.DigitalSignature.Type, reportInfo.DigitalSignature.ExamDataId, ReportTags.DigitalSignature);

            var reportMessage = new ReportInfoMessage(
                string.Empty,
                reportInfo.CreateTime,
                reportInfo.TerminalName,
                reportInfo.ExamId,
                reportInfo.AccessionNumber,
                reportInfo.Template,
                reportInfo.Title,
                reportInfo.Age,
                reportInfo.ExamDate,
                reportInfo.UpdateTime,
                reportInfo.Descriptions,
                reportInfo.Summaries,
                reportInfo.OperatorPhysician,
                reportInfo.PerformingPhysician,
                reportInfo.ReferringPhysician,
                reportPatientInfo,
                reportImages,
                reportInfo.CreateUserId,
                reportDigitalSignatureImageInfoMessage
            );
            return reportMessage;
        }

        /// <summary>
        /// Returns the cached ReportUrl server entry. It can trigger the server list request, and
        /// it throws KeyNotFoundException if the server did not supply that type.
        /// </summary>
        public string GetReportUrl()
        {
            return _recportUrlsCache.GetServerInfo(ReportServerType.ReportUrl);
        }

        #region IDisposable
        /// <summary>
        /// Resets the account id, drops the leaf reference and empties the cache. Calling
        /// Initialize again is needed before any further use.
        /// </summary>
        public void Dispose()
        {
            _accountId = string.Empty;
            _clientLeaf = null;
            _recportUrlsCache.Clear();
        }

        /// <summary>
        /// Lazily filled map from ReportServerType to the address string the server reports. The
        /// server is asked again only while the map is empty.
        /// </summary>
        class RecportUrlsCache
        {
            private ClientLeaf _clientLeaf;

            public void Initialize(ClientLeaf clientLeaf)
            {
                _clientLeaf = clientLeaf;
            }

            public string GetServerInfo(ReportServerType type)
            {
                // An empty map triggers a fetch. If the fetch fails or returns no entries, every
                // later call asks the server again.
                if (_serverDic.Count <= 0)
                {
                    InitServerDic();
                }
                // A type missing from the server's answer throws KeyNotFoundException from the
                // indexer.
                return _serverDic[type];
            }

            void InitServerDic()
            {
                var serverTypes = new List<ReportServerType>();
                // Requests every ReportServerType at once, so a single round trip fills the whole
                // map.
                foreach (ReportServerType value in Enum.GetValues(typeof(ReportServerType)))
                {
                    serverTypes.Add(value);
                }

                var request = new GetReportServersRequest(serverTypes);
                var response = _clientLeaf.Send(request);
                if (response != null)
                {
                    var getServersResult = GetReportServersResult.Convert(response);
                    if (getServersResult != null)
                    {
                        // Cleared only after a successful conversion. A duplicate ServerType in
                        // the response makes Add throw.
                        _serverDic.Clear();
                        foreach (var server in getServersResult.EntityMessages)
                        {
                            _serverDic.Add(server.ServerType, server.ServerUrl);
                        }
                    }
                }
            }

            /// <summary>
            /// Called from Dispose. After Initialize sets a new leaf, the next lookup refetches the
            /// server list.
            /// </summary>
            public void Clear()
            {
                _clientLeaf = null;
                _serverDic.Clear();
            }

            readonly Dictionary<ReportServerType, string> _serverDic = new Dictionary<ReportServerType, string>();
        }
        #endregion
    }
}
