/*
 * Manages the account's terminal assignments over a ClientLeaf connection. Initialize stores the
 * account id and leaf and subscribes to pushed messages, which OnMessageArrived acknowledges and
 * turns into AssignUserTerminalsChanged or AssignTerminalChanged events carrying TerminalInfo and
 * OrganizationInfo objects. Each request method builds a message, usually including the stored
 * account id, sends it through the same leaf and maps the reply or its result code onto a status
 * value; several of them turn any thrown exception into a timeout status or null. Cover images are
 * read from and written to a storage server through StorageHelper, and the upload path asks the
 * leaf for the storage URL once and caches it. Initialize must run before any method that uses the
 * leaf, and Dispose unsubscribes and drops it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Alsaren.IUS.Common.IO;
using Alsaren.IUS.Common.Log;
using Alsaren.IUS.Common.Network.Leaf;
using Alsaren.IUS.Common.Network.Tcp;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.AssignTerminal;
using Alsaren.miviVel.Common.Storage;
using Data = Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Protocol.Infrastructures;
using Alsaren.miviVel.Protocol.Messages.Client;
using Alsaren.miviVel.Protocol.Messages.Client.AssignTerminal;
using Alsaren.miviVel.Protocol.Messages.Client.AssignTermianl;
using Alsaren.miviVel.Protocol.Messages.Admin;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.miviVelClient
{
    public class AssignTerminal : IAssignTerminal
    {
        /// <summary>
        /// Account id put into the assign, delete and add requests; Dispose resets it to an empty
        /// string.
        /// </summary>
        private string _accountId;
        private ClientLeaf _clientLeaf;
        /// <summary>
        /// Storage server address, filled on first use by GetStorageURL and kept afterwards; a null
        /// or empty value makes the next upload ask the leaf again.
        /// </summary>
        private string _storageUrl;

        /// <summary>
        /// Raised from inside OnMessageArrived, so handlers run on whichever thread the leaf raises
        /// MessageArrived on.
        /// </summary>
        public event EventHandler<AssignUserTerminalsByAdminArgs> AssignUserTerminalsChanged;
        public event EventHandler<AssignTerminalChangedArgs> AssignTerminalChanged;

        public void Initialize(string accountId,ClientLeaf clientLeaf)
        {
            _accountId = accountId;
            _clientLeaf = clientLeaf;
            // Dispose detaches this handler from the leaf's MessageArrived event.
            _clientLeaf.MessageArrived += OnMessageArrived;
        }

        /// <summary>
        /// Tries each notification type in turn and handles whichever one the message converts to;
        /// the two checks are independent, and a message matching neither gets no reply and raises
        /// no event.
        /// </summary>
        private void OnMessageArrived(object sender, MessageArrivedEventArgs e)
        {
            var adminUserTerminalsMsg = AssignUserTerminalsNotification.Convert(e.Message);
            if (adminUserTerminalsMsg != null)
            {
                // The OK reply is sent before the event data is built, so the sender is
                // acknowledged even if building the lists or a handler throws afterwards.
                e.Reply(CCR.OK);
                var terminalInfos = new List<TerminalInfo>();
                var orgnizationInfos = new List<Data.OrganizationInfo>();
                var terminalMsgs = adminUserTerminalsMsg.TerminalMessages;
                var orgnizationMsgs = adminUserTerminalsMsg.OrganizationMessages;
                // When TerminalMessages is null nothing below runs, so no event is raised even if
                // the message carries organizations.
                if (terminalMsgs != null)
                {
                    foreach (var userTerminalMsg in terminalMsgs)
                    {
                        var terminalInfo = new TerminalInfo(
                            userTerminalMsg.Id,
                            userTerminalMsg.Description,
                            userTerminalMsg.TerminalIsOnline ,
                            userTerminalMsg.TerminalName,
                            userTerminalMsg.TerminalModel,
                            userTerminalMsg.OrganizationId,
                            userTerminalMsg.OrganizationDescription,
                            userTerminalMsg.FileToken,
                            userTerminalMsg.OrganizationName,
                            userTerminalMsg.CreatorUserId,
                            userTerminalMsg.SupportLive,
                            userTerminalMsg.CreateTime,
                            userTerminalMsg.IsRecommendedPoster);
                        terminalInfos.Add(terminalInfo);
                    }
                    // Organizations are copied with only their id, description and name; the other
                    // three OrganizationInfo fields are set to empty strings.
                    foreach (var orgnizationMsg in orgnizationMsgs)
                    {
                        var organizationInfo = new Data.OrganizationInfo(
                            orgnizationMsg.OrganizationId,
                            orgnizationMsg.Description,
                            string.Empty,
                            string.Empty, 
                            orgnizationMsg.Name, 
                            string.Empty);
                        orgnizationInfos.Add(organizationInfo);
                    }
                    // Raised once per notification with both complete lists; an empty terminal
                    // collection still raises the event, with an empty list.
                    AssignUserTerminalsChanged?.Invoke(this, new AssignUserTerminalsByAdminArgs(terminalInfos,orgnizationInfos));
                }
            }

            var changeTerminalMsg = TerminalChangeNotification.Convert(e.Message);
            if (changeTerminalMsg != null)
            {
                e.Reply(CCR.OK);
                var terminalMsg = changeTerminalMsg.Terminal;
                // The online flag is passed as false here instead of being read from the message.
                var terminalInfo = new TerminalInfo(
                    terminalMsg.Id,
                    terminalMsg.Description,
                    false,
                    terminalMsg.Name,
                    terminalMsg.Model,
                    terminalMsg.OrganizationId,
                    terminalMsg.OrganizationDescription,
                    terminalMsg.FileToken,
                    terminalMsg.OrganizationName,
                    terminalMsg.CreatorUserId,
                    terminalMsg.SupportLive,
                    terminalMsg.CreateTime,
                    terminalMsg.IsRecommendedPoster);
                // The organization comes from the terminal's own organization fields, so
                // subscribers get both objects from the single terminal record.
                var organizationInfo = new Data.OrganizationInfo(
                    terminalMsg.OrganizationId,
                    terminalMsg.OrganizationDescription,
                    string.Empty,
                    string.Empty,
                    terminalMsg.OrganizationName,
                    string.Empty);
                // IsAdd is passed through unchanged so subscribers can tell which kind of change
                // arrived.
                var isAdd = changeTerminalMsg.IsAdd;
                AssignTerminalChanged?.Invoke(this, new AssignTerminalChangedArgs(isAdd, terminalInfo, organizationInfo));
            }
        }

        /// <summary>
        /// Downloads from the storageUrl argument, not from the cached _storageUrl. The storage
        /// call can return either an in-memory ByteBuffer or a FileBuffer backed by a file; both
        /// become a plain byte array. A null result or any other buffer type yields an empty array.
        /// </summary>
        public async Task<byte[]> GetCoverImageAsync(string storageUrl, string fileId)
        {
            var sourceBuffer = await StorageHelper.GetFileAsync(new TcpCreator(storageUrl), fileId, null, null, 10000);
            var result = new byte[] { };

            var sourceByteBuffer = sourceBuffer as ByteBuffer;
            if (sourceByteBuffer != null)
            {
                result = sourceByteBuffer.GetBytes();
            }
            else
            {
                var sourceFileBuffer = sourceBuffer as FileBuffer;
                if (sourceFileBuffer != null)
                {
                    // The whole file is read from offset 0 for its full Size, so result holds the
                    // complete image.
                    result = sourceFileBuffer.ReadBytes(0, sourceFileBuffer.Size);
                    // The backing file is deleted once its bytes are copied into result, so it
                    // does not stay on disk.
                    sourceFileBuffer.DeleteFile();
                    Logger.WriteLineWarn($" Get file size large than 4M(GetCoverImageAsync) storageUrl {storageUrl} ,it shoud be fileBuffer");
                }
            }

            return result;
        }

        /// <summary>
        /// Lazy lookup of the storage address: the first call blocks on a request to the leaf, and
        /// later calls reuse the cached value. The InvalidOperationException thrown on failure is
        /// not caught here and reaches the caller of UploadCoverImageAsync.
        /// </summary>
        private string GetStorageURL()
        {
            if (string.IsNullOrEmpty(_storageUrl))
            {
                _storageUrl = GetStorageServerUrlAsync();
            }
            return _storageUrl;
        }

        /// <summary>
        /// Uses the blocking Send, so the calling thread waits for the reply. A reply that does not
        /// convert to GetStorageURLResult is treated as failure and throws.
        /// </summary>
        private string GetStorageServerUrlAsync()
        {
            var getStroageUrlMsg = new GetStorageURLRequest();
            var getStorageUrlResultMsg = GetStorageURLResult.Convert(_clientLeaf.Send(getStroageUrlMsg, 10000));
            if (getStorageUrlResultMsg != null)
            {
                return getStorageUrlResultMsg.StorageUrl;
            }
            throw new System.InvalidOperationException("GetStorageServerUrl failed");
        }

        /// <summary>
        /// Returns null when the reply is null, when it does not convert, or when any exception is
        /// thrown; exceptions are logged with the unique id.
        /// </summary>
        public async Task<AssignUserTerminalByUniqueIdResult2> AssignTerminalByUniqueIdAsync(string uniqueId)
        {
            try
            {
                var assignUserTerminalByUniqueIdRequestMsg = new AssignUserTerminalByUniqueIdRequest2(_accountId, uniqueId);
                var assignUserTerminalByUniqueIdResultMsg = await _clientLeaf.SendAsync(assignUserTerminalByUniqueIdRequestMsg, 10000);
                if (assignUserTerminalByUniqueIdResultMsg != null)
                {
                    return AssignUserTerminalByUniqueIdResult2.Convert(assignUserTerminalByUniqueIdResultMsg);
                }
            }
            catch (System.Exception ex)
            {
                Logger.WriteLineError($"Assign terminal by unique id {uniqueId} error {ex}");
            }
            return null;
        }

        /// <summary>
        /// Returns true only when the reply's result code is CCR.OK; a null reply or any other code
        /// gives false. Exceptions from SendAsync are not caught here.
        /// </summary>
        public async Task<bool> DeleteTerminalAsync(string terminalId)
        {
            var deleteUserTerminalRequestMsg = new DeleteUserTerminalRequest(_accountId, terminalId);
            var deleteUserTerminalResultMsg = await _clientLeaf.SendAsync(deleteUserTerminalRequestMsg, 10000);
            if (deleteUserTerminalResultMsg != null && ResultMessage.Convert(deleteUserTerminalResultMsg) == CCR.OK)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Null or empty image data returns an empty string without contacting the storage server.
        /// Otherwise the URL lookup runs first and can throw before any upload starts. The string
        /// returned by the upload is passed straight back to the caller.
        /// </summary>
        public async Task<string> UploadCoverImageAsync(byte[] imageData)
        {
            if (imageData != null && imageData.Any())
            {
                _storageUrl = GetStorageURL();
                return await StorageHelper.UploadFileAsync(new TcpCreator(_storageUrl), imageData, _accountId, null, null);
            }
            return string.Empty;
        }

        /// <summary>
        /// Maps the reply onto three outcomes: CCR.TerminalInfoChanged gives ChangedByOthers,
        /// CCR.OK gives Success, and a null reply or any other code gives Failed. Exceptions from
        /// SendAsync are not caught.
        /// </summary>
        public async Task<UpdateTerminalInfoStatus> UpdateTermianlInfoAsync(string terminalId, string description, string fileToken, bool isRecommendedPoster)
        {
            var changeLiveTerminalRequestMsg = new ChangeTerminalInfoRequest(description, fileToken, terminalId, isRecommendedPoster);
            var changeLiveTerminalResultMsg = await _clientLeaf.SendAsync(changeLiveTerminalRequestMsg, 10000);
            if (changeLiveTerminalResultMsg != null)
            {
                var commonResultMsg = ResultMessage.Convert(changeLiveTerminalResultMsg);
                if (commonResultMsg == CCR.TerminalInfoChanged)
                {
                    return UpdateTerminalInfoStatus.ChangedByOthers;
                }
                else if (commonResultMsg == CCR.OK)
                {
                    return UpdateTerminalInfoStatus.Success;
                }
            }
            return UpdateTerminalInfoStatus.Failed;
        }

        /// <summary>
        /// Exist is returned only when the reply converts and carries a non-null terminal. Every
        /// other reply, including a null one, means NotExist. Any exception, whatever its kind, is
        /// reported as RequestTimeOut.
        /// </summary>
        public async Task<CheckTerminalResultInfo> CheckTerminalIsExistAsync(string terminalName)
        {
            try
            {
                var findTerminalByNameRequestMsg = new FindTerminalByNameRequest(terminalName);
                var findTerminalByNameResultMsg = await _clientLeaf.SendAsync(findTerminalByNameRequestMsg, 10000);
                if (findTerminalByNameResultMsg != null)
                {
                    var terminalMsgResult = FindTerminalByNameResult.Convert(findTerminalByNameResultMsg);
                    if (terminalMsgResult != null )
                    {
                        var terminalMsg = terminalMsgResult.Termianl;
                        if (terminalMsg!=null)
                        {
                            // The online flag is passed as false rather than read from the lookup
                            // result.
                            var terminalInfo = new TerminalInfo(
                                terminalMsg.Id,
                                terminalMsg.Description,
                                false,
                                terminalMsg.Name,
                                terminalMsg.Model,
                                terminalMsg.OrganizationId,
                                terminalMsg.OrganizationDescription,
                                terminalMsg.FileToken,
                                terminalMsg.OrganizationName,
                                terminalMsg.CreatorUserId,
                                terminalMsg.SupportLive,
                                terminalMsg.CreateTime,
                                terminalMsg.IsRecommendedPoster);
                            var organizationInfo = new Data.OrganizationInfo(
                                terminalMsg.OrganizationId,
                                terminalMsg.OrganizationDescription,
                                string.Empty,
                                string.Empty,
                                terminalMsg.OrganizationName,
                                string.Empty);
                            return new CheckTerminalResultInfo(CheckResult.Exist, terminalInfo, organizationInfo);
                        }
                    }
                }
                
                return new CheckTerminalResultInfo(CheckResult.NotExist);

            }
            catch
            {
                return  new CheckTerminalResultInfo(CheckResult.RequestTimeOut);
            }
        }

        /// <summary>
        /// Picks the request by OrganizationId: a non-blank id attaches the terminal to that
        /// organization, while null, empty or whitespace (for example "  ") creates a new
        /// organization from the name, description and location fields. Both branches decode the
        /// reply the same way, checking success, then TerminalExist, then
        /// ExccedMaxRegisterTerminalNumber, then a duplicated organization name, and fall back to
        /// Fail. Any exception becomes RequestTimeOut.
        /// </summary>
        public async Task<AddTerminalResultInfo> AddNewTerminalAsync(NewTerminalInfo info, string fileToken)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(info.OrganizationId))
                {
                    var addTerminalWithOrganizationIdMsg = new AddTerminalWithOrganizationIdRequest(
                        _accountId,
                        info.TerminalName,
                        info.TerminalModel,
                        info.TerminalPassword,
                        info.OrganizationId,
                        info.TermianlDescription,
                        fileToken,
                        info.SupportLive,
                        info.IsRecommendedPoster);
                    var addTerminalWithOrganizationIdResultMsg = await _clientLeaf.SendAsync(addTerminalWithOrganizationIdMsg, 10000);
                    if (addTerminalWithOrganizationIdResultMsg != null)
                    {
                        var terminalAddedResult = AddTerminalResult.Convert(addTerminalWithOrganizationIdResultMsg);
                        if (terminalAddedResult != null)
                        {
                            // On success the ids assigned by the server are returned together with
                            // the fileToken the caller passed in.
                            return new AddTerminalResultInfo(AssignResult.Success, terminalAddedResult.TermianlId, terminalAddedResult.OrganizationId, fileToken);
                        }
                        else
                        {
                            // The reply was not an AddTerminalResult, so it is read as a plain
                            // result code.
                            var result = ResultMessage.Convert(addTerminalWithOrganizationIdResultMsg);
                            if (result == CCR.TerminalExist)
                            {
                                // Every failure result carries empty strings for the terminal id,
                                // organization id and file token.
                                return new AddTerminalResultInfo(AssignResult.TerminalExist, "", "", "");
                            }
                            if (result == CCR.ExccedMaxRegisterTerminalNumber)
                            {
                                return new AddTerminalResultInfo(AssignResult.ExccedMaxRegisterTerminalCount, "", "", "");
                            }
                            // The duplicated-name case is a separate message type, so it is tested
                            // by its own conversion and only after the two result codes fail to
                            // match.
                            if (DuplicatedOrganizationNameResult.Convert(addTerminalWithOrganizationIdResultMsg) != null)
                            {
                                return new AddTerminalResultInfo(AssignResult.DuplicatedOrganizationName, "", "", "");
                            }
                        }
                    }
                    // Reached on a null reply or on a reply that matches none of the known
                    // outcomes.
                    return new AddTerminalResultInfo(AssignResult.Fail, "", "", "");
                }
                else
                {
                    // Sends the organization's name, description and country, province and city
                    // names instead of an existing organization id.
                    var addTerminalWithNewOrganizationIdMsg = new AddTerminalWithNewOrganizationRequest(
                        _accountId,
                        info.TerminalName,
                        info.TerminalModel,
                        info.TerminalPassword,
                        info.OrganizationName,
                        info.OrganizationDescription,
                        info.CountryName,
                        info.ProvinceName,
                        info.CityName,
                        info.TermianlDescription,
                        fileToken,
                        info.SupportLive,
                        info.IsRecommendedPoster);
                    var addTerminalWithNewOrganizationIdResultMsg = await _clientLeaf.SendAsync(addTerminalWithNewOrganizationIdMsg, 10000);
                    if (addTerminalWithNewOrganizationIdResultMsg != null)
                    {
                        var addingTerminalResult = AddTerminalResult.Convert(addTerminalWithNewOrganizationIdResultMsg);
                        if (addingTerminalResult != null)
                        {
                            return new AddTerminalResultInfo(AssignResult.Success, addingTerminalResult.TermianlId, addingTerminalResult.OrganizationId, fileToken);
                        }
                        else
                        {
                            var result = ResultMessage.Convert(addTerminalWithNewOrganizationIdResultMsg);
                            if (result == CCR.TerminalExist)
                            {
                                return new AddTerminalResultInfo(AssignResult.TerminalExist, "", "", "");
                            }
                            if (result == CCR.ExccedMaxRegisterTerminalNumber)
                            {
                                return new AddTerminalResultInfo(AssignResult.ExccedMaxRegisterTerminalCount, "", "", "");
                            }
                            if (DuplicatedOrganizationNameResult.Convert(addTerminalWithNewOrganizationIdResultMsg) != null)
                            {
                                return new AddTerminalResultInfo(AssignResult.DuplicatedOrganizationName, "", "", "");
                            }
                        }
                    }
                    return new AddTerminalResultInfo(AssignResult.Fail, "", "", "");
                }          
            }
            catch
            {
                // Every exception, not only a timeout, is reported as RequestTimeOut.
                return new AddTerminalResultInfo(AssignResult.RequestTimeOut, "", "", "");
            }
        }

        /// <summary>
        /// Maps CCR.OK to Success and CCR.TerminalPassordWrong to WrongPassword; a null reply or
        /// any other code gives Fail, and any exception gives RequestTimeOut.
        /// </summary>
        public async Task<AssignResult> AssignTerminalAsync(string terminalName, string terminalPassword)
        {
            try
            {
                var assignUserTerminalByNameRequestMsg = new AssignUserTerminalByNameRequest(_accountId, terminalName, terminalPassword);
                var assignUserTerminalByNameResultMsg = await _clientLeaf.SendAsync(assignUserTerminalByNameRequestMsg, 10000);
                if (assignUserTerminalByNameResultMsg != null)
                {
                    var commonResultMsg = ResultMessage.Convert(assignUserTerminalByNameResultMsg);
                    if (commonResultMsg == CCR.OK)
                    {
                        return AssignResult.Success;
                    }
                    else if (commonResultMsg == CCR.TerminalPassordWrong)
                    {
                        return AssignResult.WrongPassword;
                    }
                }
                return AssignResult.Fail;
            }
            catch
            {
                return AssignResult.RequestTimeOut;
            }
        }

        /// <summary>
        /// Returns an empty array when the reply is null or does not convert. Exceptions are not
        /// caught here.
        /// </summary>
        public async Task<IEnumerable<Data.OrganizationInfo>> GetOrganizationInfosAsync(string countryName, string provinceName, string cityName)
        {
            var findOrganizationInfosRequestMsg = new FindOrganizationInfosRequest(countryName, provinceName, cityName);
            var findOrganizationInfosResultMsg = await _clientLeaf.SendAsync(findOrganizationInfosRequestMsg, 10000);
            if (findOrganizationInfosResultMsg != null)
            {
                var organizationInfos = FindOrganizationInfosResult.Convert(findOrganizationInfosResultMsg);
                if (organizationInfos != null)
                {
                    // Select is lazy, so the OrganizationInfo objects are built each time the
                    // caller enumerates the result. Only the id, description and name are copied.
                    return organizationInfos.OrganizationInfos.Select(x => new Data.OrganizationInfo(
                        x.OrganizationId,
                        x.Description,
                        string.Empty,
                        string.Empty,
                        x.Name,
                        string.Empty));

                }
            }
            return new Data.OrganizationInfo[] { };
        }

        /// <summary>
        /// Clears the account id and detaches the message handler. A second call finds the leaf
        /// already null and skips the unsubscribe.
        /// </summary>
        public void Dispose()
        {
            _accountId = string.Empty;
            if (_clientLeaf != null)
            {
                _clientLeaf.MessageArrived -= OnMessageArrived;
            }
            _clientLeaf = null;
        }
    }
}
