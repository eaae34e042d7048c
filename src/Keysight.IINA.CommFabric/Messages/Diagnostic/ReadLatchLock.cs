/*
 * Asks for the lock state of the latch given by Name, the only serialized field.
 */
using Newtonsoft.Json;

namespace Keysight.IINA.CommFabric.Messages;

[JsonObject(MemberSerialization.OptIn)]
public class ReadLatchLock : IMessagePayload
{
    [JsonProperty]
    public string Name { get; set; }

    public eMessageType MessageType { get; } = eMessageType.ReadLatchLock;
}
