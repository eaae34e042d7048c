/*
 * Asks the unit named by Id to use the given eReferenceSource; Id and Source are both serialized.
 */
using Newtonsoft.Json;

namespace Keysight.IINA.CommFabric.Messages;

[JsonObject(MemberSerialization.OptIn)]
public class SetReferenceSource : IMessagePayload
{
    [JsonProperty]
    public string Id { get; set; }

    [JsonProperty]
    public eReferenceSource Source { get; set; }

    public eMessageType MessageType { get; } = eMessageType.SetReferenceSource;
}
