/*
 * Requests a sequence end for the given Id and Path with an eSequenceTrigger. These three fields
 * are serialized, while MessageType is not.
 */
using Newtonsoft.Json;

namespace Keysight.IINA.CommFabric.Messages;

[JsonObject(MemberSerialization.OptIn)]
public class SequenceEndRequest : IMessagePayload
{
    [JsonProperty]
    public string Id { get; set; }

    [JsonProperty]
    public string Path { get; set; }

    [JsonProperty]
    public eSequenceTrigger Trigger { get; set; }
    public eMessageType MessageType { get; } = eMessageType.SequenceEndRequest;
}
