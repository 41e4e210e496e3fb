/*
 * The constructor logs a second account into the server over its own TCP ClientLeaf, and throws
 * unless the login succeeds. Every message the server pushes is answered with OK and then queued.
 * Tests send requests through Send and take pushes in arrival order with WaitPush, which drops
 * pushes that do not match. Dispose closes the link.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using Alsaren.IUS.Common.Network.Leaf;
using Alsaren.IUS.Common.Network.Tcp;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Infrastructures;
using Alsaren.miviVel.Protocol.Messages;
using Alsaren.miviVel.Protocol.Messages.Client.Login;
using Alsaren.miviVel.Protocol.Messages.Common;
using Alsaren.miviVel.Protocol.Messages.Login;

namespace miviVel.Tests.Community
{
    /// <summary>
    /// Another account on the stand-in, as its own client would be: logged in over its own link,
    /// it sends requests and keeps what the server pushes to it.
    /// </summary>
    public class OtherAccount : IDisposable
    {
        private readonly ClientLeaf _leaf;
        /// <summary>
        /// Filled on the leaf's thread by MessageArrived and drained by WaitPush on the test's
        /// thread.
        /// </summary>
        private readonly BlockingCollection<Message> _pushes = new BlockingCollection<Message>();

        public string Id { get; }

        public OtherAccount(int port, string name, string password)
        {
            _leaf = new ClientLeaf(new LeafIdContext(), LeafMode.Dual, new TcpCreator($"127.0.0.1:{port}"));
            // The callback reads Id each time it runs, so it sends an empty id until the login
            // below sets Id.
            _leaf.RegisterGetAccountDataMessageFunc(() => new ClientAccountMessage(Id ?? string.Empty, name, string.Empty, LoginSource.PersonalComputer));
            _leaf.MessageArrived += (sender, e) =>
            {
                // The server gets its OK before the message is queued, whether or not a test ever
                // takes the message.
                e.Reply(CCR.OK);
                _pushes.Add(e.Message);
            };
            var result = LoginResult.Convert(_leaf.Send(new ClientLoginRequest(name, password, LoginSource.PersonalComputer, Guid.NewGuid().ToString("N"), true)));
            // A null result and any status other than Success both end here.
            if (result?.Status != LoginStatus.Success)
            {
                throw new InvalidOperationException($"{name} can not log in");
            }
            Id = result.AccountId;
        }

        public Message Send(Message request)
        {
            return _leaf.Send(request);
        }

        /// <summary>
        /// The first push that converts to T and matches, skipping others; throws after 10 s.
        /// </summary>
        public T WaitPush<T>(Func<Message, T> convert, Func<T, bool> match = null) where T : class
        {
            // One 10 s deadline covers the whole call, so pushes that are skipped use up time that
            // a later match needs.
            var end = DateTime.UtcNow.AddSeconds(10);
            while (true)
            {
                Message message;
                var left = end - DateTime.UtcNow;
                // TryTake throws on a negative timeout other than -1 ms, so a deadline that has
                // already passed is caught first.
                if (left <= TimeSpan.Zero || !_pushes.TryTake(out message, left))
                {
                    throw new TimeoutException($"No {typeof(T).Name} pushed");
                }
                // Pushes that convert to null or do not match are taken from the queue for good,
                // so a later WaitPush cannot see them.
                var converted = convert(message);
                if (converted != null && (match == null || match(converted)))
                {
                    return converted;
                }
            }
        }

        public void Dispose()
        {
            _leaf.Close();
        }
    }
}
