using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using Alsaren.IUS.Common.Client.Exceptions;
using Alsaren.IUS.Common.Log;
using Alsaren.IUS.Common.Network.Tcp;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.IUS.Common.Network.Leaf
{
    /// <summary>
    /// The client end of one link to a server. A request sent with Send or SendAsync gets the
    /// reply that carries its id; a message the server sends on its own raises MessageArrived.
    /// The leaf connects when it is built and does not reconnect: a dropped link leaves it
    /// offline, and a new leaf is built for a new link.
    /// </summary>
    public class ClientLeaf
    {
        private const int DefaultTimeout = 15000;
        private readonly ITcp _tcp;
        private readonly ConcurrentDictionary<int, ReplyWaiter> _waiters = new ConcurrentDictionary<int, ReplyWaiter>();
        private readonly object _dispatchLock = new object();
        private Task _dispatch = Task.CompletedTask;
        private Func<Message> _getAccountDataMessage;
        private int _lastRequestId;
        private volatile bool _online;
        private volatile bool _closed;

        public event EventHandler<MessageArrivedEventArgs> MessageArrived;

        public string Id { get; }

        public LeafMode Mode { get; }

        public bool Online
        {
            get { return _online; }
        }

        public bool IsClosed
        {
            get { return _closed; }
        }

        public ClientLeaf(LeafIdContext idContext, LeafMode mode, ITcpCreator tcpCreator)
        {
            Id = idContext.Id;
            Mode = mode;
            try
            {
                _tcp = tcpCreator.CreateTcp();
                _online = true;
                var reader = new Thread(ReadFrames) { IsBackground = true, Name = $"ClientLeaf {tcpCreator.Url}" };
                reader.Start();
            }
            catch (Exception e)
            {
                Logger.WriteLineError($"ClientLeaf can not connect to {tcpCreator.Url}: {e.Message}");
            }
        }

        /// <summary>
        /// The function gives the account data (a ClientAccountMessage) that each request carries
        /// from then on, so the server knows who asks.
        /// </summary>
        public void RegisterGetAccountDataMessageFunc(Func<Message> getAccountDataMessage)
        {
            _getAccountDataMessage = getAccountDataMessage;
        }

        public TransferToken ApplyToken()
        {
            return new TransferToken(Interlocked.Increment(ref _lastRequestId));
        }

        public Message Send(Message request)
        {
            return Send(ApplyToken(), request, DefaultTimeout);
        }

        public Message Send(Message request, int timeout)
        {
            return Send(ApplyToken(), request, timeout);
        }

        public Message Send(TransferToken token, Message request)
        {
            return Send(token, request, DefaultTimeout);
        }

        /// <summary>
        /// Sends the request and waits for its reply. A timeout of 0 or less means the default.
        /// Throws NotConnectedException when the leaf is offline or the link drops first,
        /// ConnectionTimeoutException when no reply comes in time, SendException when writing fails.
        /// </summary>
        public Message Send(TransferToken token, Message request, int timeout)
        {
            var waiter = Post(token, request);
            try
            {
                return waiter.Wait(TimeoutOrDefault(timeout)).Message;
            }
            finally
            {
                _waiters.TryRemove(token.Id, out waiter);
            }
        }

        /// <summary>
        /// Sends a request that is answered in parts, and gives each part to onResult as it comes,
        /// until the last one. Each part must come within the default timeout.
        /// </summary>
        public void Send(Message request, Action<SendResult> onResult)
        {
            var token = ApplyToken();
            var waiter = Post(token, request);
            try
            {
                TcpFrame reply;
                do
                {
                    reply = waiter.Wait(DefaultTimeout);
                    onResult(new SendResult(reply.Message, reply.Index, reply.Count));
                }
                while (reply.Index < reply.Count);
            }
            finally
            {
                _waiters.TryRemove(token.Id, out waiter);
            }
        }

        public Task<Message> SendAsync(Message request)
        {
            return SendAsync(ApplyToken(), request, DefaultTimeout);
        }

        public Task<Message> SendAsync(Message request, int timeout)
        {
            return SendAsync(ApplyToken(), request, timeout);
        }

        public Task<Message> SendAsync(TransferToken token, Message request)
        {
            return SendAsync(token, request, DefaultTimeout);
        }

        private async Task<Message> SendAsync(TransferToken token, Message request, int timeout)
        {
            var waiter = Post(token, request);
            try
            {
                return (await waiter.WaitAsync(TimeoutOrDefault(timeout)).ConfigureAwait(false)).Message;
            }
            finally
            {
                _waiters.TryRemove(token.Id, out waiter);
            }
        }

        public void Close()
        {
            _closed = true;
            _online = false;
            _tcp?.Close();
        }

        internal void Reply(int requestId, Message reply)
        {
            try
            {
                _tcp.Write(new TcpFrame(true, requestId, 1, 1, reply));
            }
            catch (Exception e)
            {
                Logger.WriteLineError($"ClientLeaf {Id} can not reply {reply}: {e.Message}");
            }
        }

        private static int TimeoutOrDefault(int timeout)
        {
            return timeout > 0 ? timeout : DefaultTimeout;
        }

        /// <summary>
        /// Registers the waiter before writing, so a quick reply finds it. The online check after
        /// registering covers a link that drops in between: the reader breaks only the waiters it
        /// sees.
        /// </summary>
        private ReplyWaiter Post(TransferToken token, Message request)
        {
            if (!_online)
            {
                throw new NotConnectedException($"ClientLeaf {Id} is not connected.");
            }
            AddAccountData(request);
            var waiter = new ReplyWaiter(request.ToString());
            _waiters[token.Id] = waiter;
            if (!_online)
            {
                _waiters.TryRemove(token.Id, out waiter);
                throw new NotConnectedException($"ClientLeaf {Id} is not connected.");
            }
            try
            {
                _tcp.Write(new TcpFrame(false, token.Id, 1, 1, request));
            }
            catch (Exception e)
            {
                _waiters.TryRemove(token.Id, out waiter);
                throw new SendException(e);
            }
            return waiter;
        }

        private void AddAccountData(Message request)
        {
            var getAccountDataMessage = _getAccountDataMessage;
            var dictionary = request as DictionaryMessage;
            if (getAccountDataMessage == null || dictionary == null)
            {
                return;
            }
            var accountData = getAccountDataMessage();
            if (!dictionary.HasTag(accountData.Tag))
            {
                dictionary.AddMessage(accountData);
            }
        }

        private void ReadFrames()
        {
            try
            {
                TcpFrame frame;
                while ((frame = _tcp.Read()) != null)
                {
                    if (frame.IsReply)
                    {
                        ReplyWaiter waiter;
                        if (_waiters.TryGetValue(frame.Id, out waiter))
                        {
                            waiter.Add(frame);
                        }
                    }
                    else
                    {
                        Dispatch(new MessageArrivedEventArgs(this, frame.Id, frame.Message));
                    }
                }
            }
            catch (Exception e)
            {
                if (!_closed)
                {
                    Logger.WriteLineError($"ClientLeaf {Id} link failed: {e.Message}");
                }
            }
            _online = false;
            if (!_closed)
            {
                Logger.WriteLineWarn($"ClientLeaf {Id} is offline.");
            }
            foreach (var waiter in _waiters.Values)
            {
                waiter.Break();
            }
        }

        /// <summary>
        /// Raises MessageArrived off the reading thread, one message after another in the order
        /// they came, so a handler may send and wait for a reply.
        /// </summary>
        private void Dispatch(MessageArrivedEventArgs args)
        {
            lock (_dispatchLock)
            {
                _dispatch = _dispatch.ContinueWith(previous => RaiseMessageArrived(args), TaskScheduler.Default);
            }
        }

        private void RaiseMessageArrived(MessageArrivedEventArgs args)
        {
            try
            {
                MessageArrived?.Invoke(this, args);
            }
            catch (Exception e)
            {
                Logger.WriteLineError($"ClientLeaf {Id} MessageArrived handler failed on {args.Message}: {e}");
            }
        }
    }
}
