/*
 * Exercises the request/reply channel pair over loopback TCP. A ReplyChannel calls its
 * ProcessInputHandler for each incoming request and sends the result back. A RequestChannel sends
 * a payload and blocks in SendMessageWaitForReply until a typed reply arrives, or throws
 * TimeoutException. Each test picks a port, starts the channels and stops them in finally, so a
 * failing assertion does not leave listeners open. Some tests drive one side with a raw Socket or
 * TcpListener to send oversized, cut-short or reset frames that the channels must survive.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Keysight.IINA.CommFabric.Messages;
using Keysight.IINA.CommFabric.Transport;
using Xunit;

namespace Keysight.IINA.CommFabric.Tests
{
    public class ChannelTests
    {
        /// <summary>
        /// Generous bound for replies that are expected to succeed; tests that expect a timeout
        /// pass much shorter values instead.
        /// </summary>
        private static readonly TimeSpan ReplyTimeout = TimeSpan.FromSeconds(10);

        /// <summary>
        /// Binds to port 0 so the OS assigns an unused loopback port, reads which port it was
        /// given, then releases it so a channel can bind it.
        /// </summary>
        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// Shared handler: a Ping gets an acknowledgement with the same Id and Operational status,
        /// and a ReadLatch gets the length of its name, so "LO2" yields 3. Any other message type
        /// throws, and no test sends one to it.
        /// </summary>
        private static IMessage Answer(IMessage request)
        {
            switch (MessageHandler.InterpretMessage(request))
            {
                case Ping ping:
                    return MessageHandler.CreateMessage(new PingAcknowledgement { Id = ping.Id, ServerStatus = eServerStatus.Operational });
                case ReadLatch latch:
                    return MessageHandler.CreateMessage(new ReadLatchAcknowledgement { Value = (ulong)latch.Name.Length });
                default:
                    throw new ArgumentException(request.MessageType.ToString());
            }
        }

        [Fact]
        public void RequestChannelGetsTypedRepliesFromReplyChannel()
        {
            int port = FreePort();
            var server = new ReplyChannel { Address = "127.0.0.1", Port = port, ProcessInputHandler = Answer };
            var client = new RequestChannel { Address = "127.0.0.1", Port = port };
            server.Start();
            client.Start();
            try
            {
                // Two different request types are sent in turn, and each reply must arrive already
                // converted to its own payload class.
                var ack = Assert.IsType<PingAcknowledgement>(client.SendMessageWaitForReply(new Ping { Id = "p1" }, ReplyTimeout));
                Assert.Equal(("p1", eServerStatus.Operational), (ack.Id, ack.ServerStatus));
                var latch = Assert.IsType<ReadLatchAcknowledgement>(client.SendMessageWaitForReply(new ReadLatch { Name = "LO2" }, ReplyTimeout));
                Assert.Equal(3UL, latch.Value);
            }
            finally
            {
                client.Stop();
                server.Stop();
            }
        }

        [Fact]
        public void ReplyChannelEndsAConnectionWhoseRequestCannotBeRead()
        {
            int port = FreePort();
            // Interlocked is used because the handler runs on a server thread while the test
            // thread reads the count.
            int handled = 0;
            var server = new ReplyChannel { Address = "127.0.0.1", Port = port };
            server.ProcessInputHandler = request => { Interlocked.Increment(ref handled); return Answer(request); };
            server.Start();
            try
            {
                // the client closes between requests
                var client = new RequestChannel { Address = "127.0.0.1", Port = port };
                client.Start();
                Assert.IsType<PingAcknowledgement>(client.SendMessageWaitForReply(new Ping { Id = "once" }, ReplyTimeout));
                client.Stop();
                // Waits up to 5 s for the server to notice the client left, so the later count
                // checks start from zero.
                Assert.True(SpinWait.SpinUntil(() => server.ConnectionCount == 0, 5000));

                // a length over the 16 MB limit: the server ends the connection
                using (var raw = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp) { ReceiveTimeout = 5000 })
                {
                    raw.Connect(IPAddress.Loopback, port);
                    // 16 * 1024 * 1024 + 1 is 16,777,217, one byte more than 16 MiB; only the
                    // four-byte length goes out, with no body.
                    raw.Send(BitConverter.GetBytes(16 * 1024 * 1024 + 1));
                    // Receive returning 0 means the server closed the connection; the 5 s
                    // ReceiveTimeout makes the test throw rather than hang if it never does.
                    Assert.Equal(0, raw.Receive(new byte[1]));
                }

                // a request cut short by a reset
                using (var raw = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp))
                {
                    raw.Connect(IPAddress.Loopback, port);
                    // The length prefix announces 100 bytes but only one body byte follows,
                    // leaving the server mid-request.
                    raw.Send(new byte[] { 100, 0, 0, 0, (byte)'{' });
                    // Seeing the server hold this connection first makes the later drop to zero
                    // proof that the reset ended it.
                    Assert.True(SpinWait.SpinUntil(() => server.ConnectionCount == 1, 5000));
                    // A linger time of zero makes disposing the socket send a TCP reset instead of
                    // an orderly close.
                    raw.LingerState = new LingerOption(true, 0);
                }
                Assert.True(SpinWait.SpinUntil(() => server.ConnectionCount == 0, 5000));
                // Only the first Ping reached the handler; neither raw connection produced a call.
                Assert.Equal(1, handled);
            }
            finally
            {
                server.Stop();
            }
        }

        [Fact]
        public void ReplyChannelWithoutHandlerNeverAnswersAndRequestTimesOutIntoTheLog()
        {
            // The channels log under the common application data folder. The request log's current
            // length is noted so that only text written during this test is searched.
            string logs = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Keysight", "S9100A", "Logs");
            string requestLog = Path.Combine(logs, "CommFabric-RequestChannel.log");
            long logStart = File.Exists(requestLog) ? new FileInfo(requestLog).Length : 0;
            int port = FreePort();
            var server = new ReplyChannel { Address = "127.0.0.1", Port = port };
            var client = new RequestChannel { Address = "127.0.0.1", Port = port };
            server.Start();
            client.Start();
            try
            {
                // With no ProcessInputHandler the server sends nothing back, so the 500 ms wait
                // ends in TimeoutException.
                Assert.Throws<TimeoutException>(() => client.SendMessageWaitForReply(new GetLatchNames(), TimeSpan.FromMilliseconds(500)));
                // FileShare.ReadWrite lets the file be opened while the logger may still have it
                // open for writing.
                using (var log = new FileStream(requestLog, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    log.Seek(logStart, SeekOrigin.Begin);
                    Assert.Contains("Timed out waiting for a response to message GetLatchNames", new StreamReader(log).ReadToEnd());
                }
                // The reply side only has to have created its log file.
                Assert.True(File.Exists(Path.Combine(logs, "CommFabric-ReplyChannel.log")));
            }
            finally
            {
                client.Stop();
                server.Stop();
            }
        }

        [Fact]
        public async Task StalledReplyDoesNotHoldBackOrAnswerTheNextRequest()
        {
            int port = FreePort();
            // Keeps the handler blocked on the "stalled" ping until the event is set in finally.
            var stalled = new ManualResetEventSlim();
            var server = new ReplyChannel { Address = "127.0.0.1", Port = port };
            server.ProcessInputHandler = request =>
            {
                // Only Pings are sent in this test, so the cast holds.
                if (((Ping)MessageHandler.InterpretMessage(request)).Id == "stalled")
                    stalled.Wait();
                return Answer(request);
            };
            var client = new RequestChannel { Address = "127.0.0.1", Port = port };
            server.Start();
            client.Start();
            try
            {
                // The client gives up after 300 ms while the server handler is still blocked.
                Assert.Throws<TimeoutException>(() => client.SendMessageWaitForReply(new Ping { Id = "stalled" }, TimeSpan.FromMilliseconds(300)));
                Task<IMessagePayload> next = Task.Run(() => client.SendMessageWaitForReply(new Ping { Id = "next" }, ReplyTimeout));
                // Caps the wait at 5 s, so a held-back request fails the test instead of hanging
                // it.
                Assert.Same(next, await Task.WhenAny(next, Task.Delay(5000)));
                // The Id must be "next": a late answer to the stalled ping must not be taken as
                // this reply.
                Assert.Equal("next", Assert.IsType<PingAcknowledgement>(await next).Id);
            }
            finally
            {
                // Releasing the handler before stopping keeps a server thread from staying blocked
                // on the event.
                stalled.Set();
                client.Stop();
                server.Stop();
            }
        }

        [Fact]
        public async Task ReplyCutShortByTheServerDoesNotHoldBackTheNextRequest()
        {
            // A bare TcpListener plays the server, so the test controls every byte of the reply.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var client = new RequestChannel { Address = "127.0.0.1", Port = ((IPEndPoint)listener.LocalEndpoint).Port };
            client.Start();
            try
            {
                Task<IMessagePayload> cut = Task.Run(() => client.SendMessageWaitForReply(new Ping { Id = "cut" }, TimeSpan.FromSeconds(1)));
                using (Socket connection = await listener.AcceptSocketAsync())
                {
                    // Reads the request in one Receive of up to 1024 bytes. It then sends a prefix
                    // announcing 100 bytes with only one byte after it, and shuts the connection
                    // down.
                    connection.Receive(new byte[1024]);
                    connection.Send(new byte[] { 100, 0, 0, 0, (byte)'{' });
                    connection.Shutdown(SocketShutdown.Both);
                }
                // The client's one-second wait ends in TimeoutException because the reply was
                // never completed.
                await Assert.ThrowsAsync<TimeoutException>(() => cut);

                Task<IMessagePayload> next = Task.Run(() => client.SendMessageWaitForReply(new Ping { Id = "next" }, ReplyTimeout));
                // The next request must arrive on a new connection; the 5 s token makes the accept
                // fail rather than hang if it never does.
                using (Socket connection = await listener.AcceptSocketAsync(new CancellationTokenSource(5000).Token))
                {
                    connection.Receive(new byte[1024]);
                    // A well-formed reply: a four-byte length from BitConverter, followed by that
                    // many message bytes.
                    byte[] reply = MessageHandler.CreateMessage(new PingAcknowledgement { Id = "next" }).ToBytes();
                    connection.Send(BitConverter.GetBytes(reply.Length));
                    connection.Send(reply);
                    Assert.Equal("next", Assert.IsType<PingAcknowledgement>(await next).Id);
                }
            }
            finally
            {
                client.Stop();
                listener.Stop();
            }
        }

        [Fact]
        public async Task RequestSentBeforeServerStartsIsAnsweredAfterRetries()
        {
            int port = FreePort();
            // MaxRetries and Timeout are set on the client so it keeps trying while nothing
            // listens on the port yet.
            var client = new RequestChannel { Address = "127.0.0.1", Port = port, MaxRetries = 50, Timeout = 100 };
            var server = new ReplyChannel { Address = "127.0.0.1", Port = port, ProcessInputHandler = Answer };
            client.Start();
            try
            {
                Task<IMessagePayload> reply = Task.Run(() => client.SendMessageWaitForReply(new Ping { Id = "late" }, ReplyTimeout));
                await Task.Delay(300);
                // After 300 ms with no listener, the request must still be pending rather than
                // failed.
                Assert.False(reply.IsCompleted);
                server.Start();
                // Once the server starts, the same pending request gets its answer within
                // ReplyTimeout.
                Assert.Equal("late", Assert.IsType<PingAcknowledgement>(await reply).Id);
            }
            finally
            {
                client.Stop();
                server.Stop();
            }
        }
    }
}
