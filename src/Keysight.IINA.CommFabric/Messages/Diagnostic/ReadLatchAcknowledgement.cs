/*
 * Returns a latch read result as a ulong Value, the single serialized field.
 */
using Newtonsoft.Json;

namespace Keysight.IINA.CommFabric.Messages;

[JsonObject(MemberSerialization.OptIn)]
public class ReadLatchAcknowledgement : IMessagePayload
{
    [JsonProperty]
    public ulong Value { get; set; }

    public eMessageType MessageType { get; } = eMessageType.ReadLatchAcknowledgement;
}
