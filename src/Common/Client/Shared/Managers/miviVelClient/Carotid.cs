/*
 * Fetches the carotid 3D model entries for a terminal record over a ClientLeaf and downloads their
 * files from a carotid storage server. GetCarotid3DModel sends a blocking request, and
 * MessageToCarotid3D turns a success reply into CarotidItem objects whose file tokens
 * GetFileTokenName cuts down to file names. GetFile and GetFileAsync go through StorageServerUrl,
 * which asks StorageUrlHelper for the address once and keeps it in a static field that every
 * instance shares. Dispose clears that field and drops the leaf.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Alsaren.IUS.Common.IO;
using Alsaren.IUS.Common.Log;
using Alsaren.IUS.Common.Network.Leaf;
using Alsaren.IUS.Common.Network.Tcp;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Storage;
using Alsaren.miviVel.Protocol.Messages.Client.Carotid;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.miviVelClient
{
    public class Carotid : ICarotid
    {
        /// <summary>
        /// Static, so one cached address serves every instance; Dispose on any instance clears it,
        /// and the next StorageServerUrl call looks it up again.
        /// </summary>
        private static string _storageServerUrl;
        private ClientLeaf _clientLeaf;

        public void Initialize(string accountId,ClientLeaf clientLeaf)
        {
            _clientLeaf = clientLeaf;
        }

        /// <summary>
        /// Returns an empty list when the leaf is null or closed, when the reply is null or not a
        /// success message, or when an exception is thrown; exceptions are logged.
        /// </summary>
        public IEnumerable<CarotidItem> GetCarotid3DModel(string terminalRecordId)
        {
            try
            {
                var getCarotid3DModelMessage = new GetCarotid3DModelRequest(terminalRecordId);
                if (_clientLeaf != null && !_clientLeaf.IsClosed)
                {
                    var carotid3DMessageResult = _clientLeaf.Send(getCarotid3DModelMessage, 10000);
                    if (carotid3DMessageResult != null)
                    {
                        return MessageToCarotid3D(carotid3DMessageResult);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"Can't get Carotid3D Model Files: {ex}");
            }
            return new List<CarotidItem>();
        }

        public void GetFile(string fileName, string filePath)
        {
            StorageHelper.GetFile(new TcpCreator(StorageServerUrl()), fileName, filePath, null, null);
        }

        public async Task<IBuffer> GetFileAsync(string fileName)
        {
            return await StorageHelper.GetFileAsync(new TcpCreator(StorageServerUrl()), fileName, null, null, 0);
        }

        public void Dispose()
        {
            _storageServerUrl = string.Empty;
            _clientLeaf = null;
        }

        /// <summary>
        /// Whitespace counts as unset, so an address of "  " triggers a new lookup.
        /// </summary>
        public string StorageServerUrl()
        {
            if (string.IsNullOrWhiteSpace(_storageServerUrl))
            {
                _storageServerUrl = GetStorageServerUrl();
            }
            return _storageServerUrl;
        }
        
        #region tools

        private string GetStorageServerUrl()
        {
            return StorageUrlHelper.GetCarotidStorageServerUrl(_clientLeaf);
        }

        private IList<CarotidItem> MessageToCarotid3D(Message carotid3DMessageResult)
        {
            var carotidItems = new List<CarotidItem>();
            var clientCarotid3DMessage = GetCarotid3DModelSuccess.Convert(carotid3DMessageResult);
            if (clientCarotid3DMessage != null)
            {
                foreach (var carotidItem in clientCarotid3DMessage.Carotid3DModels)
                {
                    var surfaceFileName = GetFileTokenName(carotidItem.SurfaceFileToken);
                    var mdlFileName = GetFileTokenName(carotidItem.MdlFileToken);
                    var record = new CarotidItem(carotidItem.TerminalDataId,
                        carotidItem.TerminalRecordId, 
                        surfaceFileName,
                        mdlFileName);
                    carotidItems.Add(record);
                }
            }
            return carotidItems;
        }

        /// <summary>
        /// Keeps the part after the slash only when the token has exactly one slash: "abc/def.mdl"
        /// becomes "def.mdl", while "a/b/c" and a token with no slash come back unchanged. Null or
        /// empty tokens are returned as they are.
        /// </summary>
        private string GetFileTokenName(string fileToken)
        {
            var fileName = fileToken;
            if (string.IsNullOrEmpty(fileToken))
            {
                return fileName;
            }
            var splitFileTokenStr = fileToken.Split('/');
            if (splitFileTokenStr.Length == 2)
            {
                fileName = splitFileTokenStr[1];
            }
            return fileName;
        }

        #endregion
    }
}
