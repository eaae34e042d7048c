/*
 * Carries Id and Path in a loopback acknowledgement. Without opt-in, MessageType is serialized as
 * well.
 */
using Newtonsoft.Json;

namespace Keysight.IINA.CommFabric.Messages;

public class SetIfLoopbackAck : IMessagePayload
{
    [JsonProperty] public string Id { get; set; }
    [JsonProperty]
    public string Path { get; set; }
    public eMessageType MessageType { get; } = eMessageType.SetIfLoopbackAck;
}
