/*
 * Answers a ping with an Id, an eServerStatus and a free-text InformationalMessage. These three
 * fields form the serialized payload, and MessageType is left out.
 */
using Newtonsoft.Json;

namespace Keysight.IINA.CommFabric.Messages;

[JsonObject(MemberSerialization.OptIn)]
public class PingAcknowledgement : IMessagePayload
{
    [JsonProperty]
    public string Id { get; set; }

    [JsonProperty]
    public eServerStatus ServerStatus { get; set; }

    [JsonProperty]
    public string InformationalMessage { get; set; }

    public eMessageType MessageType { get; } = eMessageType.PingAck;
}
