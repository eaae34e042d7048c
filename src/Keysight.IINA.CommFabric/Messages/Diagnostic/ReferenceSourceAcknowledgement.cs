/*
 * Returns an eReferenceSource value; only Source is serialized, and MessageType stays out of the
 * JSON.
 */
using Newtonsoft.Json;

namespace Keysight.IINA.CommFabric.Messages;

[JsonObject(MemberSerialization.OptIn)]
public class ReferenceSourceAcknowledgement : IMessagePayload
{
    [JsonProperty]
    public eReferenceSource Source { get; set; }

    public eMessageType MessageType { get; } = eMessageType.ReferenceSourceAck;
}
