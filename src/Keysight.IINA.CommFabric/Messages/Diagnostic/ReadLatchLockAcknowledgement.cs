/*
 * Returns a latch lock State as a bool, the only serialized field.
 */
using Newtonsoft.Json;

namespace Keysight.IINA.CommFabric.Messages;

[JsonObject(MemberSerialization.OptIn)]
public class ReadLatchLockAcknowledgement : IMessagePayload
{
    [JsonProperty]
    public bool State { get; set; }

    public eMessageType MessageType { get; } = eMessageType.ReadLatchLockAcknowledgement;
}
