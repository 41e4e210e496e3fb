/*
 * Sends the live-talking control requests (start, reject, cancel, accept) over the main ClientLeaf
 * and creates a separate ClientLeaf for the live-talking server. The server URL is requested over
 * the main leaf once and cached in a static field shared by all instances. Replacing an existing
 * live-talking leaf closes it and clears that cache, so the URL is fetched again. Initialize must
 * set the main leaf before any other call.
 */
using System;
using Alsaren.IUS.Common.Client.Exceptions;
using Alsaren.IUS.Common.Log;
using Alsaren.IUS.Common.Network.Leaf;
using Alsaren.IUS.Common.Network.Tcp;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Protocol.Messages.Client;
using Alsaren.miviVel.Protocol.Messages.Client.LiveTalking;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.miviVelClient
{
    public class LiveTalking : ILiveTalking
    {
        private ClientLeaf _clientLeaf;
        private ClientLeaf _liveTalkingClientLeaf;

        /// <summary>
        /// Static, so a URL fetched by one instance is reused by every other instance until
        /// CreateLiveTalkingClientLeaf replaces a leaf and clears it.
        /// </summary>
        private static string _liveTalkingServerUrl;

        public void Initialize(string accountId, ClientLeaf clientLeaf)
        {
            this._clientLeaf = clientLeaf;
        }

        /// <summary>
        /// Closes the previous live-talking leaf, if any, then builds a new single-mode TCP leaf to
        /// the server URL; the returned leaf is also kept here so the next call can close it.
        /// </summary>
        public ClientLeaf CreateLiveTalkingClientLeaf()
        {
            if (_liveTalkingClientLeaf != null)
            {
                _liveTalkingClientLeaf.Close();
                _liveTalkingServerUrl = null;
            }
            var serverUrl = GetLiveTalkingServerUrl(_clientLeaf);
            _liveTalkingClientLeaf = new ClientLeaf (new LeafIdContext(), LeafMode.Single, new TcpCreator(serverUrl));

            return _liveTalkingClientLeaf;
        }

        /// <summary>
        /// Returns the cached URL when one is set; otherwise it sends
        /// GetLiveTalkingServerUrlRequest on the given leaf and caches ServerUrl. A null converted
        /// result leaves the cache unchanged, and an exception yields an empty string.
        /// </summary>
        private string GetLiveTalkingServerUrl(ClientLeaf clientLeaf)
        {
            try
            {
                if (string.IsNullOrEmpty(_liveTalkingServerUrl))
                {
                    GetLiveTalkingServerUrlRequest request = new GetLiveTalkingServerUrlRequest();

                    var result = GetLiveTalkingServerUrlResult.Convert(clientLeaf.Send(request));
                    if (result != null)
                        _liveTalkingServerUrl = result.ServerUrl;
                }
                return _liveTalkingServerUrl;
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"Get live talking server url error {ex}");
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns true only when the reply converts and equals CCR.OK; a null reply, any other
        /// result code or an exception gives false.
        /// </summary>
        public bool StartLiveTalking(string chatTableId, string senderId, string targetId, LiveTalkingMode liveTalkingMode)
        {
            try
            {
                var result = _clientLeaf.Send(new StartLiveTalkingRequest(
                                              new LiveTalkingMessage(chatTableId, senderId, targetId, liveTalkingMode)));
                if (result != null)
                {
                    ResultMessage resultMessage = ResultMessage.Convert(result);
                    if (resultMessage != null && resultMessage == CCR.OK)
                    {
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"User {senderId} start chat {chatTableId} live talking error:{ex}");
            }
            return false;
        }

        /// <summary>
        /// The reply is discarded and exceptions are only logged, not rethrown, and
        /// CancelLiveTalking and AcceptLiveTalking work the same way.
        /// </summary>
        public void RejectLiveTalking(string chatTableId)
        {
            try
            {
                var result = _clientLeaf.Send(new RejectLiveTalkingRequest(chatTableId));
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"User reject chat {chatTableId} live talking error:{ex}");
            }
        }
        public void CancelLiveTalking(string chatTableId, string senderId)
        {
            try
            {
                var result = _clientLeaf.Send(new CancelLiveTalkingRequest(chatTableId, senderId));
            }
            catch(Exception ex)
            {
                Logger.WriteLineError($"User {senderId} cancel chat {chatTableId} live talking error:{ex}");
            }
        }
        public void AcceptLiveTalking(string chatTableId)
        {
            try
            {
                _clientLeaf.Send(new AcceptLiveTalkingRequest(chatTableId));
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"User accept chat {chatTableId} live talking error:{ex}");
            }
        }

        public void Dispose()
        {
            _clientLeaf = null;
        }
    }
}
