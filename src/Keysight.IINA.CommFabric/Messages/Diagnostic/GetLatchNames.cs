/*
 * Requests latch names for the unit named by Id; only Id is serialized.
 */
using Newtonsoft.Json;

namespace Keysight.IINA.CommFabric.Messages;

[JsonObject(MemberSerialization.OptIn)]
public class GetLatchNames : IMessagePayload
{
    [JsonProperty]
    public string Id { get; set; }
    public eMessageType MessageType { get; } = eMessageType.GetLatchNames;
}
