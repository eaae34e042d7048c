/*
 * Asks for the reference source of the unit named by Id; only Id is serialized.
 */
using Newtonsoft.Json;

namespace Keysight.IINA.CommFabric.Messages;

[JsonObject(MemberSerialization.OptIn)]
public class GetReferenceSource : IMessagePayload
{
    [JsonProperty]
    public string Id { get; set; }

    public eMessageType MessageType { get; } = eMessageType.GetReferenceSource;
}
