/*
 * Checks that payloads survive the wire format. MessageHandler.CreateMessage wraps a payload,
 * ToBytes serializes it, Message.FromBytes reads it back and MessageHandler.InterpretMessage turns
 * it into a payload again. The tests cover every message type, array and dictionary contents, and
 * the error for a type number outside the enum.
 */
using System;
using System.Collections.Generic;
using Keysight.IINA.CommFabric.Messages;
using Xunit;

namespace Keysight.IINA.CommFabric.Tests
{
    public class WireFormatTests
    {
        private static object RoundTrip(IMessagePayload payload)
        {
            byte[] bytes = MessageHandler.CreateMessage(payload).ToBytes();
            IMessage message = Message.FromBytes(bytes, bytes.Length);
            // The type tag must come back intact before the body is interpreted.
            Assert.Equal(payload.MessageType, message.MessageType);
            return MessageHandler.InterpretMessage(message);
        }

        [Fact]
        public void EveryMessageTypeComesBackAsItsPayloadClass()
        {
            foreach (eMessageType type in Enum.GetValues(typeof(eMessageType)))
            {
                // An empty JSON body "{}" yields an instance of the class mapped to each type,
                // which must then round-trip to that same class.
                object payload = MessageHandler.InterpretMessage(new Message(type, "{}"));
                Assert.IsType(payload.GetType(), RoundTrip((IMessagePayload)payload));
            }
        }

        [Fact]
        public void ArraysAndDictionariesKeepTheirValues()
        {
            var table = (WriteCalTableMessage)RoundTrip(new WriteCalTableMessage
            {
                Table = 3, StartIndex = 1, EndIndex = 2, Values = new[] { 1.5, -2.25 }
            });
            Assert.Equal((3, 1, 2), (table.Table, table.StartIndex, table.EndIndex));
            Assert.Equal(new[] { 1.5, -2.25 }, table.Values);

            var ports = new List<Dictionary<string, string>> { new() { ["Name"] = "Tx1", ["Band"] = "Ka" } };
            var configuration = (PortConfiguration)RoundTrip(new PortConfiguration { Ports = ports });
            // Assert.Equal compares the list and its dictionaries by content, so every key and
            // value must come back unchanged.
            Assert.Equal(ports, configuration.Ports);
        }

        [Fact]
        public void UndefinedMessageTypeIsRefused()
        {
            // Assert.Throws needs the exact type, so InterpretMessage must throw a plain Exception
            // whose message carries the number 999.
            var ex = Assert.Throws<Exception>(() => MessageHandler.InterpretMessage(new Message((eMessageType)999, "{}")));
            Assert.Equal("Unhandled message type 999", ex.Message);
        }
    }
}
