/*
 * Asks whether the sequencer is running for the given Id and Path under an
 * eSequenceConversionMode. All three fields are serialized.
 */
using Newtonsoft.Json;

namespace Keysight.IINA.CommFabric.Messages;

[JsonObject(MemberSerialization.OptIn)]
public class SequenceRunningRequest : IMessagePayload
{
    [JsonProperty]
    public string Id { get; set; }

    [JsonProperty]
    public string Path { get; set; }

    [JsonProperty]
    public eSequenceConversionMode Mode { get; set; }
    public eMessageType MessageType { get; } = eMessageType.SequenceRunningRequest;
}
