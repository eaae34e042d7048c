/*
 * Envelope contract: type tag, sequence number, payload string and a byte encoding.
 */
using Newtonsoft.Json;

namespace Keysight.IINA.CommFabric.Messages
{
    public interface IMessage
    {
        eMessageType MessageType { get; set; }
        int Sequence { get; set; }
        string Payload { get; set; }

        byte[] ToBytes();
    }
}
