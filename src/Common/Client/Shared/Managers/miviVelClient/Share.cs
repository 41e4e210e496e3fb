/*
 * Fetches share details (URL, title, text and image URL) for a share type, key and language by
 * sending one request over the client leaf stored by Initialize and copying the reply into a new
 * ShareInfo. Initialize must run before GetShareInfo, because the send uses the stored leaf. After
 * Dispose the leaf is null, so a later call throws inside the try block and ends with a null
 * result. Callers get either a filled ShareInfo or null, never an exception.
 */
using System;
using Newtonsoft.Json;
using Alsaren.IUS.Common.Log;
using Alsaren.IUS.Common.Network.Leaf;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Remedical.ViewModels;
using Alsaren.miviVel.Protocol.Infrastructures;
using Alsaren.miviVel.Protocol.Messages.Client.Share;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.miviVelClient
{
    class Share : IShare
    {
        private ClientLeaf _clientLeaf;

        private string _accountId;

        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            _accountId = string.Empty;
            _clientLeaf = null;
        }


        /// <summary>
        /// Initialize
        /// </summary>
        /// <param name="accountId"></param>
        /// <param name="clientLeaf"></param>
        public void Initialize(string accountId, ClientLeaf clientLeaf)
        {
            _clientLeaf = clientLeaf;
            _accountId = accountId;
        }

        /// <summary>
        /// 取得ShareInfo
        /// </summary>
        /// <param name="shareType"></param>
        /// <param name="primaryKey"></param>
        /// <param name="language"></param>
        /// <returns></returns>
        public ShareInfo GetShareInfo(ShareType shareType, string primaryKey, string language)
        {
            try
            {
                var request = new GetShareInfoRequest(shareType, primaryKey, language);
                // When Convert yields null, no ShareInfo is built and control falls through to the
                // final return null.
                var response = GetShareInfoSuccess.Convert(_clientLeaf.Send(request));
                if (response != null)
                {
                    return new ShareInfo() { Url=response.Url,Title=response.Title,Text=response.Text,ImageUrl=response.ImageUrl};
                }
            }
            catch (Exception dialogException)
            {
                // Exceptions from building, sending or converting the request are only logged, so
                // a failed call looks the same to the caller as an empty reply.
                Logger.WriteLineError(string.Format("InitializeReportData error {0}", dialogException));
            }


            return null;
        }
    }
}
