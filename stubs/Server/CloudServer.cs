// Part of the stand-in for the cloud server (see Program.cs).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Alsaren.IUS.Common.Log;
using Alsaren.IUS.Common.Network.Tcp;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Initializers;
using Alsaren.miviVel.Protocol.Messages.Common;

namespace miviVel.Server
{
    /// <summary>
    /// Listens on 127.0.0.1 and answers each request by the handler registered for its tag.
    /// </summary>
    public class CloudServer : IDisposable
    {
        /// <summary>
        /// The result code of an ErrorResult this server sends; no CCR result has it.
        /// </summary>
        public const int ErrorCode = -1;

        private readonly ConcurrentDictionary<ServerConnection, bool> _connections = new ConcurrentDictionary<ServerConnection, bool>();
        private TcpListener _listener;

        public SeedData Seed { get; }

        /// <summary>
        /// The files of the storage server.
        /// </summary>
        public FileStore Files { get; } = new FileStore();

        /// <summary>
        /// Request tag id -> handler, which returns the reply.
        /// </summary>
        public Dictionary<int, Func<ServerConnection, Message, Message>> Handlers { get; } = new Dictionary<int, Func<ServerConnection, Message, Message>>();

        public int Port { get; private set; }

        /// <summary>
        /// Registering accounts and recovering passwords (the verify codes it sent).
        /// </summary>
        public AccountHandlers Accounts { get; }

        /// <summary>
        /// The reports submitted to the exam records.
        /// </summary>
        public ReportHandlers Reports { get; }

        public IEnumerable<ServerConnection> Connections
        {
            get { return _connections.Keys; }
        }

        public CloudServer(string seedPath)
        {
            ServerTagsInitializer.Initialize();
            Seed = SeedData.Load(seedPath);
            foreach (var file in Seed.Files)
            {
                Files.Put(file.Key, File.ReadAllBytes(Path.Combine(Path.GetDirectoryName(Path.GetFullPath(seedPath)), file.Value)));
            }
            new LoginHandlers(this).Register();
            new StorageHandlers(this).Register();
            new AfterSalesHandlers(this).Register();
            new RemedicalHandlers(this).Register();
            new TrainingHandlers(this).Register();
            new TeachingHandlers(this).Register();
            Accounts = new AccountHandlers(this);
            Accounts.Register();
            new StorageUploadHandlers(this).Register();
            Reports = new ReportHandlers(this);
            Reports.Register();
            new RemedicalDataHandlers(this).Register();
            new CommunityHandlers(this).Register();
            new LiveHandlers(this).Register();
            new UpgradeHandlers(this).Register();
            new AssignTerminalHandlers(this).Register();
        }

        /// <summary>
        /// Port 0 takes a free port; Port then tells which.
        /// </summary>
        public void Start(int port)
        {
            _listener = new TcpListener(IPAddress.Loopback, port);
            _listener.Start();
            Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
            var listener = _listener;
            new Thread(() => Accept(listener)) { IsBackground = true, Name = "CloudServer accept" }.Start();
            Logger.WriteLineInfo($"CloudServer listening on 127.0.0.1:{Port}");
        }

        /// <summary>
        /// Closes every client link, as a server that goes away would.
        /// </summary>
        public void DropConnections()
        {
            foreach (var connection in Connections)
            {
                connection.Close();
            }
        }

        public void Stop()
        {
            _listener?.Stop();
            DropConnections();
        }

        public void Dispose()
        {
            Stop();
        }

        internal Message Handle(ServerConnection connection, Message request)
        {
            Func<ServerConnection, Message, Message> handler;
            if (!Handlers.TryGetValue(request.Tag.Id, out handler))
            {
                Logger.WriteLineWarn($"CloudServer has no handler for {request.Tag}");
                return new ErrorResult(ErrorCode, $"No handler for {request.Tag}");
            }
            try
            {
                return handler(connection, request);
            }
            catch (Exception e)
            {
                Logger.WriteLineError($"CloudServer handler of {request.Tag} failed: {e}");
                return new ErrorResult(ErrorCode, e.Message);
            }
        }

        internal void Remove(ServerConnection connection)
        {
            bool removed;
            _connections.TryRemove(connection, out removed);
        }

        private void Accept(TcpListener listener)
        {
            try
            {
                while (true)
                {
                    var socket = listener.AcceptSocket();
                    var connection = new ServerConnection(this, new TcpConnection(socket));
                    _connections[connection] = true;
                    connection.Start();
                }
            }
            catch (Exception e) when (e is SocketException || e is ObjectDisposedException || e is InvalidOperationException)
            {
                // Stop closed the listener.
            }
        }
    }
}
