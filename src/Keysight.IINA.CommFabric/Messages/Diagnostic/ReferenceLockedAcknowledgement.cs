/*
 * Reports a reference lock as a bool. Without opt-in, MessageType is serialized as well.
 */
using Newtonsoft.Json;

namespace Keysight.IINA.CommFabric.Messages;

public class ReferenceLockedAcknowledgement : IMessagePayload
{
    [JsonProperty]
    public bool Locked { get; set; }

    public eMessageType MessageType { get; } = eMessageType.ReferenceLockedAck;
}
