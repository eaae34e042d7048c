/*
 * Writes a ulong Value to the latch given by Name; both fields are serialized.
 */
using Newtonsoft.Json;

namespace Keysight.IINA.CommFabric.Messages;

[JsonObject(MemberSerialization.OptIn)]
public class WriteLatch : IMessagePayload
{
    [JsonProperty]
    public string Name { get; set; }
    [JsonProperty]
    public ulong Value { get; set; }

    public eMessageType MessageType { get; } = eMessageType.WriteLatch;
}
