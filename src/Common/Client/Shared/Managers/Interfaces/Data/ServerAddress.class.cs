/*
 * Keeps the list of selectable server addresses in step with a settings parameter and the system
 * manager. The constructor and Update read server names from the parameter's Source and look up
 * each address by name. Setting the default server writes its name back to the parameter and
 * splits its address into host and port. AddServerAddress validates and resolves a user entry,
 * then adds it on the main dispatcher and saves settings; DeleteServerUrlItem removes an entry and
 * saves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using Alsaren.IUS.Common.Log;
using Alsaren.IUS.Common.Setting.Shared.ConfigModel.Parameters;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Account.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data
{
    public class ServerAddressConfig
    {
        /// <summary>
        /// Settings parameter whose Source lists the server names and whose Value is the selected
        /// name; Update and the setter below both touch it.
        /// </summary>
        private EnumStringParameter _parameter;
        private readonly ISystemManager _systemManager;
        private ServerUrlItem _dedaultServerUrl;

        public System.Collections.ObjectModel.ObservableCollection<ServerUrlItem> ServerUrls { get; }

        public ServerUrlItem DedaultServerUrl
        {
            get { return _dedaultServerUrl; }
            // Only a different item triggers the write-back and the host/port split, so assigning
            // the current item again does nothing.
            set
            {
                if (_dedaultServerUrl != value)
                {
                    _dedaultServerUrl = value;
                    _parameter.Value = _dedaultServerUrl.ServerName;
                    OnDedaultServerUrlChanged();
                }
            }
        }

        private void OnDedaultServerUrlChanged()
        {
            // Splits on ':' and falls back to port 80. For example, "example.org:8080" gives host
            // "example.org" and port 8080, while "example.org" gives port 80. A non-numeric port
            // makes int.Parse throw.
            var arr = DedaultServerUrl.ServerAddress.Split(':');
            if (arr.Length == 2)
            {
                Port = int.Parse(arr[1]);
            }
            else
            {
                Port = 80;
            }
            ServerAddress = arr[0];
        }

        public string ServerAddress { get; private set; }

        public int Port { get; private set; }

        /// <summary>
        /// Entries built here are flagged as not custom. The default is the entry whose name equals
        /// the parameter's current Value.
        /// </summary>
        public ServerAddressConfig(EnumStringParameter serverParameter, ISystemManager systemManager)
        {
            _parameter = serverParameter;
            _systemManager = systemManager;
            ServerUrls = new System.Collections.ObjectModel.ObservableCollection<ServerUrlItem>();
            foreach (var serverItem in _parameter.Source)
            {
                var serverUrl = _systemManager.GetParameter<StringParameter>(serverItem).Value;
                var item = new ServerUrlItem(serverItem, serverUrl, false);
                ServerUrls.Add(item);
            }
            DedaultServerUrl = ServerUrls.FirstOrDefault(x => x.ServerName == _parameter.Value);
        }

        /// <summary>
        /// Keeps existing entries and adds only names not yet listed, flagging those as custom,
        /// then selects the default again by the new parameter's Value.
        /// </summary>
        public void Update(EnumStringParameter serverParameter)
        {
            _parameter = serverParameter;
            foreach (var serverItem in _parameter.Source)
            {
                if (ServerUrls.FirstOrDefault(x => x.ServerName == serverItem) == null)
                {
                    var serverUrl = _systemManager.GetParameter<StringParameter>(serverItem).Value;
                    var item = new ServerUrlItem(serverItem, serverUrl, true);
                    ServerUrls.Add(item);
                }
            }
            DedaultServerUrl = ServerUrls.FirstOrDefault(x => x.ServerName == _parameter.Value);
        }

        /// <summary>
        /// The checks run in order and the first failure returns. DNS resolution comes after every
        /// text check and before anything is added.
        /// </summary>
        public AddServerResult AddServerAddress(string serverAddress)
        {
            if (string.IsNullOrEmpty(serverAddress))
            {
                return AddServerResult.WrongFormat;
            }
            var regex = new System.Text.RegularExpressions.Regex("^[0-9]+$");
            // A bare number such as "8080" is rejected outright.
            if (regex.Match(serverAddress).Success)
            {
                return AddServerResult.WrongFormat;
            }
            // Duplicates are compared on the full text, so "host" and "host:80" count as different
            // entries.
            if (ServerUrls.Any(x => x.ServerAddress == serverAddress))
            {
                return AddServerResult.Exist;
            }

            var arr = serverAddress.Split(':');
            if (arr.Length > 2)
            {
                return AddServerResult.WrongFormat;
            }
            int port;
            // A colon followed by a non-numeric port, as in "host:abc", is rejected.
            if (arr.Length == 2 && !int.TryParse(arr[1], out port))
            {
                return AddServerResult.WrongFormat;
            }
            var parts = arr[0].Split('.');
            if (parts.Length < 4)//域名 需要判断不能全为数字
            {
                var isNumAddress = true;
                foreach (var part in parts)
                {
                    isNumAddress &= regex.Match(part).Success;
                }
                if (isNumAddress)
                {
                   // 数字组成的地址不能作为域名
                    return AddServerResult.WrongFormat; 
                }
            }
            var ipAddress = GetIpAddress(arr[0]);
            if (ipAddress == null)
            {
                //域名转IP失败
                var url = DedaultServerUrl?.ServerAddress;
                // With no default address, the second lookup is skipped and the result is
                // WrongFormat.
                if (!string.IsNullOrEmpty(url))
                {
                    // Any ":port" suffix is cut off before the lookup, so "example.org:8080"
                    // resolves "example.org".
                    var portIndex = url.IndexOf(':');
                    var serverAddres = portIndex >= 0 ? url.Remove(portIndex) : url;//获取服务器地址
                    if (GetIpAddress(serverAddres) == null)
                    {
                        return AddServerResult.ConnectFailed; //默认服务器域名都无法获取Ip
                    }
                }
                return AddServerResult.WrongFormat;//默认服务器域名可以解析，说明本次输入地址有误
            }

            var managerService = AppManager.Instance.GetManager<IPlatformManager>();

            // The event blocks this thread until the dispatched block has run. The finally block
            // sets it even when adding or saving throws, so the exception does not leave WaitOne
            // waiting.
            var manEvent = new ManualResetEvent(false);
            managerService.MainDispatcher.Invoke(() =>
            {
                manEvent.Reset();
                try
                {
                    // The address doubles as the server name, so the stored parameter is named
                    // after the address itself.
                    var item = new ServerUrlItem(serverAddress, serverAddress,true);
                    // The duplicate check is repeated on the dispatcher thread. If it finds a
                    // match, nothing is added or saved, and Success is still returned.
                    if (ServerUrls.FirstOrDefault(x => x.ServerAddress == item.ServerAddress) == null)
                    {
                        ServerUrls.Add(item);
                        // The parameter's source list is rebuilt from every name. It keeps the
                        // current default's name, or the parameter's existing Value when there is
                        // no default.
                        _parameter.ChangeSource(ServerUrls.Select(x=>x.ServerName).ToList(),DedaultServerUrl?.ServerName ?? _parameter.Value);
                        _systemManager.AddServerItemParameter(new StringParameter()
                        {
                            Name = item.ServerName,
                            Value = item.ServerAddress,
                            Section = "UserCommonSetting"
                        });
                        _systemManager.SaveUserCommonSetting();
                    }
                }
                finally
                {
                    manEvent.Set();
                }
            });
            manEvent.WaitOne();
            return AddServerResult.Success;
        }

        /// <summary>
        /// Returns null when the lookup throws, takes longer than one second, or yields neither an
        /// IPv6 nor an IPv4 address.
        /// </summary>
        private IPAddress GetIpAddress(string host)
        {
            IPAddress ipAddress=null;
            IPAddress[] ipAddresses = null;
            try
            {
                // The lookup runs on its own thread so that Join can cap the wait. Errors inside
                // it are logged there and leave ipAddresses null.
                var thread = new Thread(() =>
                {
                    try
                    {
                        ipAddresses = Dns.GetHostAddresses(host);
                    }
                    catch (Exception e)
                    {
                        Logger.WriteLineError($"in {nameof(ServerAddressConfig)} get host failed.{e}");
                    }
                });
                thread.Start();
                // On timeout the thread is aborted, and ipAddresses is then read as it stands.
                var isGetted = thread.Join(1000);
                if (!isGetted)
                {
                    try
                    {
                        thread.Abort();
                    }
                    catch (Exception e)
                    {
                        Logger.WriteLineError($"in {nameof(ServerAddressConfig)} abort thread failed.{e}");
                    }
                    Logger.WriteLineError($"in {nameof(ServerAddressConfig)} get hosts timeout.");
                }
                // An IPv6 address is preferred, and the first IPv4 address is the fallback.
                ipAddress = ipAddresses?.FirstOrDefault(x => x.AddressFamily == System.Net.Sockets.AddressFamily.InterNetworkV6);
                if (ipAddress == null)
                {
                    ipAddress = ipAddresses?.FirstOrDefault(x => x.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork);
                }

            }
            catch (Exception e)
            {
                Logger.WriteLineError($"in {nameof(ServerAddressConfig)} get Ip address from host failed.{e}");
            }
            return ipAddress;
        }

        /// <summary>
        /// Matches on ServerAddress rather than on reference, and returns false when nothing
        /// matches. The parameter source is rebuilt and settings saved only when an entry is
        /// removed.
        /// </summary>
        public bool DeleteServerUrlItem(ServerUrlItem item)
        {
            var deletedItem = ServerUrls.FirstOrDefault(x => x.ServerAddress == item.ServerAddress);
            if (deletedItem != null)
            {
                ServerUrls.Remove(deletedItem);
                _parameter.ChangeSource(ServerUrls.Select(x=>x.ServerName).ToList(),DedaultServerUrl?.ServerName ?? _parameter.Value);
                _systemManager.SaveUserCommonSetting();
                return true;
            }
            return false;
        }
    }
}
