/*
 * Hands replies from the receiving side to the thread or task that sent the request: Add queues a
 * reply and releases the semaphore, and Wait and WaitAsync block on it, then dequeue. Break
 * releases without a reply, so a waiter wakes and gets NotConnectedException unless a reply is
 * already queued.
 */
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using Alsaren.IUS.Common.Network.Tcp;

namespace Alsaren.IUS.Common.Network.Leaf
{
    /// <summary>
    /// Holds the replies to one request until the sender takes them. Break tells a waiting sender
    /// that the link dropped.
    /// </summary>
    internal class ReplyWaiter
    {
        private readonly ConcurrentQueue<TcpFrame> _replies = new ConcurrentQueue<TcpFrame>();
        /// <summary>
        /// Counts one release per queued reply and one per Break.
        /// </summary>
        private readonly SemaphoreSlim _arrived = new SemaphoreSlim(0);
        private readonly string _request;
        private volatile bool _broken;

        public ReplyWaiter(string request)
        {
            _request = request;
        }

        public void Add(TcpFrame reply)
        {
            _replies.Enqueue(reply);
            _arrived.Release();
        }

        public void Break()
        {
            _broken = true;
            _arrived.Release();
        }

        public TcpFrame Wait(int timeout)
        {
            // Once broken with nothing queued, waiting is skipped so Take throws
            // NotConnectedException at once instead of a timeout.
            if (!IsBrokenAndEmpty() && !_arrived.Wait(timeout))
            {
                throw new ConnectionTimeoutException($"No reply to {_request} within {timeout} ms.");
            }
            // Replies queued before the break are still returned, one per call.
            return Take();
        }

        public async Task<TcpFrame> WaitAsync(int timeout)
        {
            if (!IsBrokenAndEmpty() && !await _arrived.WaitAsync(timeout).ConfigureAwait(false))
            {
                throw new ConnectionTimeoutException($"No reply to {_request} within {timeout} ms.");
            }
            return Take();
        }

        private bool IsBrokenAndEmpty()
        {
            return _broken && _replies.IsEmpty;
        }

        private TcpFrame Take()
        {
            TcpFrame reply;
            if (_replies.TryDequeue(out reply))
            {
                return reply;
            }
            throw new NotConnectedException($"The link dropped before the reply to {_request}.");
        }
    }
}
