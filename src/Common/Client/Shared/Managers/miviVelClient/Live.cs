/*
 * Wraps the live-video requests of one account on a shared ClientLeaf connection: opening and
 * closing a terminal's video, checking whether a terminal is online, and opening a terminal's live
 * channels. Initialize must run first to store the account id and the leaf, because every request
 * goes through that leaf and all but the online check carry the account id. Each method sends one
 * request and converts the reply with the matching protocol Convert method. Most methods turn a
 * missing reply or a caught exception into a failure value such as false or Offline instead of
 * throwing. Dispose drops the leaf and the account id, and VideoOpendArg pairs a terminal id with
 * the URL notifications collected for it.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using Alsaren.IUS.Common.Log;
using Alsaren.IUS.Common.Network.Leaf;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.LiveUS;
using Alsaren.miviVel.Protocol.Infrastructures;
using Alsaren.miviVel.Protocol.Messages.Client.Live;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.miviVelClient
{
    /// <summary>
    /// Keeps no state beyond the account id and leaf set in Initialize, and every result is read
    /// from the reply to its own request.
    /// </summary>
    public class Live : ILive
    {
        #region -- Fields --

        /// <summary>
        /// Set by Initialize and cleared to an empty string by Dispose; it is sent as the requester
        /// in every open and close request.
        /// </summary>
        private string _accountId;
        /// <summary>
        /// Every request goes through this connection; Initialize subscribes to its MessageArrived
        /// event and Dispose unsubscribes before clearing it, so the leaf no longer holds a
        /// reference to this object.
        /// </summary>
        private ClientLeaf _clientLeaf;

        public string AccountId => _accountId;

        #endregion

        #region -- Initialize&Dispose --

        /// <summary>
        /// Must be called before any request; calling it again with the same leaf adds a second
        /// MessageArrived subscription.
        /// </summary>
        public void Initialize(string accountId, ClientLeaf clientLeaf)
        {
            _accountId = accountId;
            _clientLeaf = clientLeaf;

            _clientLeaf.MessageArrived += OnMessageArrived;
        }
        #endregion

        #region -- Public Methods --

        /// <summary>
        /// Returns the status the server reports for the terminal; a null reply or any exception
        /// during send or conversion yields Offline, so Offline also stands for a failed query.
        /// </summary>
        public async Task<TerminalOnlineStatus> CheckTerminalOnlineStatusAsync(string terminalId)
        {
            try
            {
                Message message = await _clientLeaf?.SendAsync(new CheckTerminalOnlineStatusRequest(terminalId));

                if (message != null)
                {
                    CheckTerminalOnlineStatusResult result = CheckTerminalOnlineStatusResult.Convert(message);
                    return result.Status;
                }

            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"Checke Terminal Online State Error:{ex}");
            }
            return TerminalOnlineStatus.Offline;
        }

        /// <summary>
        /// Asks the server to open the terminal's video for this account and source. Any reply that
        /// ResultMessage.Convert turns into a non-null object counts as success without its content
        /// being inspected, while a null reply or an exception gives false.
        /// </summary>
        public async Task<bool> PlayLiveVideoAsync(string terminalId, LoginSource source)
        {
            try
            {
                Message message = await _clientLeaf?.SendAsync(new OpenVideoRequest(_accountId, terminalId, source));
                if (message != null)
                {
                    ResultMessage result = ResultMessage.Convert(message);
                    if (result != null)
                    {
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"Play Live Video Error:{ex}");
            }
            
            return false;
        }

        /// <summary>
        /// Async form of CloseLiveVideo, with the same request and the same rule that any non-null
        /// converted reply means success.
        /// </summary>
        public async Task<bool> CloseLiveVideoAsync(string terminalId, LoginSource loginSource)
        {
            try
            {
                Message message = await _clientLeaf.SendAsync(new CloseVideoRequest(_accountId, terminalId, loginSource));
                if (message != null)
                {
                    ResultMessage result = ResultMessage.Convert(message);
                    if (result != null)
                    {
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"Close Live Video async Error:{ex}");
            }

            return false;
        }

        /// <summary>
        /// Blocking counterpart of CloseLiveVideoAsync that uses Send instead of SendAsync;
        /// exceptions are logged and turned into false.
        /// </summary>
        public bool CloseLiveVideo(string terminalId, LoginSource loginSource)
        {
            try
            {
                var message = _clientLeaf.Send(new CloseVideoRequest(_accountId, terminalId, loginSource));
                if (message != null)
                {
                    ResultMessage result = ResultMessage.Convert(message);
                    if (result != null)
                    {
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"Close Live Video Error:{ex}");
            }

            return false;
        }

        /// <summary>
        /// Opens the terminal's live channels and builds a LiveChannelDatas from the reply. From
        /// the reply's video status list it takes the first Success entry for the terminal channel
        /// and the first for the camera channel, and it adds a UrlNotification for each only when
        /// that entry's URL is non-empty. Example: entries [Terminal Failed, Terminal Success with
        /// url A, Camera Success with empty url] give one notification for A, marked Online. A null
        /// reply, a failed conversion or an exception gives a result built from Offline alone.
        /// </summary>
        public LiveChannelDatas PlayTerminal(string terminalId, LoginSource source)
        {
            try
            {
                Message message = _clientLeaf?.Send(new OpenTerminalLiveRequest(_accountId, terminalId, source));
                if (message != null)
                {
                    OpenTerminalLiveResult result = OpenTerminalLiveResult.Convert(message);
                    if (result != null)
                    {
                        // Materialized once so that the two FirstOrDefault searches below run over
                        // a list rather than enumerating the reply's sequence twice.
                        List<VideoStatusMessage> videoStatus = result.VideoStatusMessages.ToList();

                        // Only the first successful terminal-channel entry is used, and any later
                        // duplicates are ignored.
                        var terminalVideoMsg = videoStatus.FirstOrDefault(c => c.Status == OpenVideoStatus.Success &&
                                                            c.Channel.ChannelDescription == ChannelDescription.TerminalChannel);
                        var cameraVideoMsg = videoStatus.FirstOrDefault(c => c.Status == OpenVideoStatus.Success &&
                                                           c.Channel.ChannelDescription == ChannelDescription.CameraChannel);

                        List<Interfaces.UrlNotification> urlNotifications = new List<Interfaces.UrlNotification>();
                        if (terminalVideoMsg != null)
                        {
                            var terminalChannel = terminalVideoMsg.Channel;
                            // Skips an entry whose URL is null or empty, so every notification in
                            // the list carries an address.
                            if (!string.IsNullOrEmpty(terminalChannel?.Url))
                            {
                                var urlNotification = new Interfaces.UrlNotification
                                {
                                    Id = terminalId,
                                    LiveUrl = terminalChannel.Url,
                                    OpenStatus = terminalVideoMsg.Status,
                                    Description = ChannelDescription.TerminalChannel,
                                    TerminalSource = terminalVideoMsg.TerminalSource
                                };

                                urlNotifications.Add(urlNotification);
                                Logger.WriteLineInfo($"LIVE:Terminal URL:{terminalChannel.Url}");
                            }
                        }
                        // The camera channel is handled independently of the terminal channel, so
                        // the list can hold either notification, both or neither.
                        if (cameraVideoMsg != null)
                        {
                            var cameraChannel = cameraVideoMsg.Channel;
                            if (!string.IsNullOrEmpty(cameraChannel?.Url))
                            {
                                var urlNotification = new Interfaces.UrlNotification
                                {
                                    Id = terminalId,
                                    LiveUrl = cameraChannel.Url,
                                    OpenStatus = cameraVideoMsg.Status,
                                    Description = ChannelDescription.CameraChannel,
                                    TerminalSource = cameraVideoMsg.TerminalSource
                                };

                                urlNotifications.Add(urlNotification);
                                Logger.WriteLineInfo($"LIVE:Camera URL:{cameraChannel.Url}");
                            }
                        }

                        // Online here only means the server answered and the reply converted, even
                        // when no URL was added.
                        return new LiveChannelDatas(terminalId, urlNotifications, TerminalOnlineStatus.Online);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"Play Live Video Error:{ex}");
            }

            return new LiveChannelDatas(TerminalOnlineStatus.Offline);
        }

        /// <summary>
        /// Sends the extended open request with the feature source and the caller-supplied push and
        /// pull URLs. It returns true only if the reply lists a Success entry for the terminal
        /// channel; camera entries and returned URLs are not read. A null reply, a failed
        /// conversion or an exception gives false.
        /// </summary>
        public bool SendPlayTerminalRequest(string terminalId, LoginSource loginSource, FeatureSource featureSource,
                                            string pushUrl, string pullUrl)
        {
            try
            {
                Message message = _clientLeaf?.Send(new OpenTerminalLiveRequest2(_accountId, terminalId,
                                                                                  loginSource, featureSource,
                                                                                  pushUrl, pullUrl));
                
                if (message != null)
                {
                    OpenTerminalLiveResult result = OpenTerminalLiveResult.Convert(message);
                    if (result != null)
                    {
                        List<VideoStatusMessage> videoStatus = result.VideoStatusMessages.ToList();
                        
                        var terminalVideoMsg = videoStatus.FirstOrDefault(c => c.Status == OpenVideoStatus.Success &&
                                                                               c.Channel.ChannelDescription == ChannelDescription.TerminalChannel);
                        if(terminalVideoMsg == null)
                            return false;

                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"Play Live Video Error:{ex}");
            }

            return false;
        }

        /// <summary>
        /// Sends the same close request as CloseLiveVideo but without a try block, so send or
        /// conversion exceptions reach the caller; any non-null converted reply counts as success.
        /// </summary>
        public bool SendCloseTerminalLiveRequest(string terminalId, LoginSource loginSource, FeatureSource featureSource)
        {
            CloseVideoRequest request = new CloseVideoRequest(_accountId, terminalId, loginSource);
            Message message = _clientLeaf.Send(request);
            if (message != null)
            {
                ResultMessage result = ResultMessage.Convert(message);
                if (result != null)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Async twin of PlayTerminal, with identical channel selection, URL filtering and
        /// Online/Offline rule, but the request goes through SendAsync.
        /// </summary>
        public async Task<LiveChannelDatas> PlayTerminalAsync(string terminalId, LoginSource source)
        {
            try
            {
                Message message = await _clientLeaf?.SendAsync(new OpenTerminalLiveRequest(_accountId, terminalId, source));
                if (message != null)
                {
                    OpenTerminalLiveResult result = OpenTerminalLiveResult.Convert(message);
                    if (result != null)
                    {
                        List<VideoStatusMessage> videoStatus = result.VideoStatusMessages.ToList();

                        var terminalVideoMsg = videoStatus.FirstOrDefault(c => c.Status == OpenVideoStatus.Success &&
                                                            c.Channel.ChannelDescription == ChannelDescription.TerminalChannel);
                        var cameraVideoMsg = videoStatus.FirstOrDefault(c => c.Status == OpenVideoStatus.Success &&
                                                           c.Channel.ChannelDescription == ChannelDescription.CameraChannel);

                        List<Interfaces.UrlNotification> urlNotifications = new List<Interfaces.UrlNotification>();
                        if (terminalVideoMsg != null)
                        {
                            var terminalChannel = terminalVideoMsg.Channel;
                            if (!string.IsNullOrEmpty(terminalChannel?.Url))
                            {
                                var urlNotification = new Interfaces.UrlNotification
                                {
                                    Id = terminalId,
                                    LiveUrl = terminalChannel.Url,
                                    OpenStatus = terminalVideoMsg.Status,
                                    Description = ChannelDescription.TerminalChannel,
                                    TerminalSource = terminalVideoMsg.TerminalSource
                                };

                                urlNotifications.Add(urlNotification);
                                Logger.WriteLineInfo($"LIVE:Terminal URL:{terminalChannel.Url}");
                            }
                        }
                        if (cameraVideoMsg != null)
                        {
                            var cameraChannel = cameraVideoMsg.Channel;
                            if (!string.IsNullOrEmpty(cameraChannel?.Url))
                            {
                                var urlNotification = new Interfaces.UrlNotification
                                {
                                    Id = terminalId,
                                    LiveUrl = cameraChannel.Url,
                                    OpenStatus = cameraVideoMsg.Status,
                                    Description = ChannelDescription.CameraChannel,
                                    TerminalSource = cameraVideoMsg.TerminalSource
                                };

                                urlNotifications.Add(urlNotification);
                                Logger.WriteLineInfo($"LIVE:Camera URL:{cameraChannel.Url}");
                            }
                        }

                        return new LiveChannelDatas(terminalId, urlNotifications, TerminalOnlineStatus.Online);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"Play Live Video Error:{ex}");
            }

            return new LiveChannelDatas(TerminalOnlineStatus.Offline);
        }

        #endregion

        #region -- Private Methods --
        private void OnMessageArrived(object sender, MessageArrivedEventArgs e)
        {
           
        }

        #endregion

        /// <summary>
        /// Unsubscribes from the leaf before dropping the reference; the null check lets Dispose
        /// run before Initialize, or run a second time, without throwing.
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

    /// <summary>
    /// Carries a terminal id with its URL notifications; a null list is replaced by an empty one so
    /// consumers can enumerate UrlNotifications without a null check.
    /// </summary>
    public class VideoOpendArg
    {
        public string TerminalId { get; }
        public List<Interfaces.UrlNotification> UrlNotifications { get; }

        public VideoOpendArg(string terminalId, List<Interfaces.UrlNotification> urlNotifications)
        {
            TerminalId = terminalId;
            UrlNotifications = urlNotifications ?? new List<Interfaces.UrlNotification>();
        }
    }
}
