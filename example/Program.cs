/*
 * Runs a local ping round trip on the given port: the server echoes each ping's Id with
 * Operational status, and the client pings once per ID and prints each reply.
 */
using System;
using Keysight.IINA.CommFabric.Messages;
using Keysight.IINA.CommFabric.Transport;

// Usage: dotnet run --project example -- PORT ID...
var port = int.Parse(args[0]);

var server = new ReplyChannel
{
    Address = "127.0.0.1",
    Port = port,
    ProcessInputHandler = request =>
    {
        var ping = (Ping)MessageHandler.InterpretMessage(request);
        return MessageHandler.CreateMessage(new PingAcknowledgement { Id = ping.Id, ServerStatus = eServerStatus.Operational });
    }
};
server.Start();

var client = new RequestChannel { Address = "127.0.0.1", Port = port };
client.Start();
// With no IDs after the port, the range is empty and no ping is sent.
foreach (var id in args[1..])
{
    var reply = (PingAcknowledgement)client.SendMessageWaitForReply(new Ping { Id = id }, TimeSpan.FromSeconds(5));
    Console.WriteLine($"{reply.GetType().Name}: Id={reply.Id}, ServerStatus={reply.ServerStatus}, InformationalMessage={reply.InformationalMessage}");
}

client.Stop();
server.Stop();
