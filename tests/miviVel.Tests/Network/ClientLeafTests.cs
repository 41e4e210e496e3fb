/*
 * Drives a ClientLeaf against a raw TcpConnection accepted from a loopback listener, so each test
 * writes and reads frames by hand. The constructor starts the listener, lets the leaf connect to
 * it and accepts that socket as the peer; Dispose closes the leaf, the peer and the listener. The
 * tests cover replies matched to requests by id, the exception a send gets when no reply comes,
 * and a reply to a pushed message.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Alsaren.IUS.Common.Network;
using Alsaren.IUS.Common.Network.Leaf;
using Alsaren.IUS.Common.Network.Tcp;
using Alsaren.IUS.Common.Transfer;
using Xunit;

namespace miviVel.Tests.Network
{
    /// <summary>
    /// The leaf against a bare peer on 127.0.0.1 that the test drives frame by frame.
    /// </summary>
    public class ClientLeafTests : IDisposable
    {
        private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);
        private readonly ClientLeaf _leaf;
        private readonly TcpConnection _peer;

        public ClientLeafTests()
        {
            _listener.Start();
            // The listener was bound to port 0, so the system picked a free port; reading it back
            // tells the leaf where to connect.
            var port = ((IPEndPoint)_listener.LocalEndpoint).Port;
            _leaf = new ClientLeaf(new LeafIdContext(), LeafMode.Dual, new TcpCreator("127.0.0.1", port));
            // AcceptSocket blocks until a client connects, so the leaf must be created first.
            _peer = new TcpConnection(_listener.AcceptSocket());
        }

        public void Dispose()
        {
            _leaf.Close();
            _peer.Close();
            _listener.Stop();
        }

        [Fact]
        public async Task EachReplyReachesTheRequestItAnswers()
        {
            var first = _leaf.SendAsync(new ResultMessage(1));
            var second = _leaf.SendAsync(new ResultMessage(2));
            var firstRequest = _peer.Read();
            var secondRequest = _peer.Read();

            // Replies are written in reverse order, each with its request's id, so the leaf must
            // route them by id: 20 goes to the second send and 10 to the first.
            _peer.Write(new TcpFrame(true, secondRequest.Id, 1, 1, new ResultMessage(20)));
            _peer.Write(new TcpFrame(true, firstRequest.Id, 1, 1, new ResultMessage(10)));

            Assert.Equal(10, ResultMessage.Convert(await first).Code);
            Assert.Equal(20, ResultMessage.Convert(await second).Code);
        }

        [Theory]
        [InlineData(false, typeof(ConnectionTimeoutException))]
        [InlineData(true, typeof(NotConnectedException))]
        public void RequestWithoutReplyEndsWithTheExceptionTheClientCatches(bool dropLink, Type expected)
        {
            // The blocking send with a 500 timeout runs on another task; the peer reads the
            // request and never answers.
            var send = Task.Run(() => _leaf.Send(new ResultMessage(1), 500));
            _peer.Read();
            if (dropLink)
            {
                _peer.Close();
            }

            // Without the drop the send ends in ConnectionTimeoutException and the leaf stays
            // online; closing the peer ends it in NotConnectedException and leaves the leaf
            // offline.
            var exception = Assert.ThrowsAny<Exception>(() => send.GetAwaiter().GetResult());

            Assert.IsType(expected, exception);
            Assert.Equal(!dropLink, _leaf.Online);
        }

        [Fact]
        public void PushArrivesThroughMessageArrivedAndItsReplyGoesBack()
        {
            _leaf.MessageArrived += (sender, e) => e.Reply(new ResultMessage(ResultMessage.Convert(e.Message).Code + 1));

            // A frame with the reply flag false and id 7 arrives as a push; the handler answers
            // with the code plus one, so 42 comes back as 43 in a reply carrying the same id 7.
            _peer.Write(new TcpFrame(false, 7, 1, 1, new ResultMessage(42)));
            var reply = _peer.Read();

            Assert.True(reply.IsReply);
            Assert.Equal(7, reply.Id);
            Assert.Equal(43, ResultMessage.Convert(reply.Message).Code);
        }
    }
}
