using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Alsaren.IUS.Common.Log;

namespace Alsaren.IUS.Common.Network.Tcp
{
    /// <summary>
    /// Opens TCP links to one server address, given as "host:port" or as host and port.
    /// </summary>
    public class TcpCreator : ITcpCreator
    {
        private const int ConnectTimeout = 5000;
        private readonly string _host;
        private readonly int _port;
        private IPAddress _address;
        private bool _resolved;

        public string Url
        {
            get { return $"{_host}:{_port}"; }
        }

        /// <summary>
        /// True when the host is an IP address or resolves to one.
        /// </summary>
        public bool HasValidIpAddress
        {
            get { return Address != null; }
        }

        private IPAddress Address
        {
            get
            {
                if (!_resolved)
                {
                    _address = Resolve(_host);
                    _resolved = true;
                }
                return _address;
            }
        }

        public TcpCreator(string url)
        {
            var separator = string.IsNullOrEmpty(url) ? -1 : url.LastIndexOf(':');
            if (separator < 0)
            {
                _host = url ?? string.Empty;
                return;
            }
            _host = url.Substring(0, separator);
            int.TryParse(url.Substring(separator + 1), out _port);
        }

        public TcpCreator(string host, int port)
        {
            _host = host ?? string.Empty;
            _port = port;
        }

        /// <summary>
        /// Connects to the server; throws when the address is not valid or the server does not
        /// accept the link within the connect timeout.
        /// </summary>
        public ITcp CreateTcp()
        {
            var address = Address;
            if (address == null)
            {
                throw new CanNotConnectException();
            }
            var socket = new Socket(address.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
            try
            {
                using (var cancellation = new CancellationTokenSource(ConnectTimeout))
                {
                    socket.ConnectAsync(new IPEndPoint(address, _port), cancellation.Token).AsTask().GetAwaiter().GetResult();
                }
            }
            catch
            {
                socket.Dispose();
                throw;
            }
            return new TcpConnection(socket);
        }

        private static IPAddress Resolve(string host)
        {
            if (string.IsNullOrWhiteSpace(host))
            {
                return null;
            }
            IPAddress address;
            if (IPAddress.TryParse(host, out address))
            {
                return address;
            }
            try
            {
                // An IPv4 address is taken first, as the servers listen on IPv4.
                var addresses = Dns.GetHostAddresses(host);
                return Array.Find(addresses, a => a.AddressFamily == AddressFamily.InterNetwork)
                    ?? (addresses.Length > 0 ? addresses[0] : null);
            }
            catch (Exception e)
            {
                Logger.WriteLineWarn($"TcpCreator can not resolve {host}: {e.Message}");
                return null;
            }
        }
    }
}
