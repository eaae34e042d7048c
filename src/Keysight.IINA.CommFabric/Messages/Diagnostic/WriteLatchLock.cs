/*
 * Sets the lock State of the latch given by Name; Name and State are both serialized.
 */
using Newtonsoft.Json;

namespace Keysight.IINA.CommFabric.Messages;

[JsonObject(MemberSerialization.OptIn)]
public class WriteLatchLock : IMessagePayload
{
    [JsonProperty]
    public string Name { get; set; }
    [JsonProperty]
    public bool State { get; set; }

    public eMessageType MessageType { get; } = eMessageType.WriteLatchLock;
}
