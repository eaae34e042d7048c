using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Keysight.IINA.CommFabric.Messages;
using Keysight.IINA.CommFabric.Transport;
using Xunit;

namespace Keysight.IINA.CommFabric.Tests
{
    public class ChannelTests
    {
        private static readonly TimeSpan ReplyTimeout = TimeSpan.FromSeconds(10);

        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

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
        public void ReplyChannelWithoutHandlerNeverAnswersAndRequestTimesOutIntoTheLog()
        {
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
                Assert.Throws<TimeoutException>(() => client.SendMessageWaitForReply(new GetLatchNames(), TimeSpan.FromMilliseconds(500)));
                using (var log = new FileStream(requestLog, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    log.Seek(logStart, SeekOrigin.Begin);
                    Assert.Contains("Timed out waiting for a response to message GetLatchNames", new StreamReader(log).ReadToEnd());
                }
                Assert.True(File.Exists(Path.Combine(logs, "CommFabric-ReplyChannel.log")));
            }
            finally
            {
                client.Stop();
                server.Stop();
            }
        }

        [Fact]
        public async Task RequestSentBeforeServerStartsIsAnsweredAfterRetries()
        {
            int port = FreePort();
            var client = new RequestChannel { Address = "127.0.0.1", Port = port, MaxRetries = 50, Timeout = 100 };
            var server = new ReplyChannel { Address = "127.0.0.1", Port = port, ProcessInputHandler = Answer };
            client.Start();
            try
            {
                Task<IMessagePayload> reply = Task.Run(() => client.SendMessageWaitForReply(new Ping { Id = "late" }, ReplyTimeout));
                await Task.Delay(300);
                Assert.False(reply.IsCompleted);
                server.Start();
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
