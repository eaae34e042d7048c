/*
 * Asks for flatness data of one Path on the unit named by Id; both strings are serialized.
 */
using Newtonsoft.Json;

namespace Keysight.IINA.CommFabric.Messages;

[JsonObject(MemberSerialization.OptIn)]
public class GetPortFlatness : IMessagePayload
{
    [JsonProperty]
    public string Id { get; set; }

    [JsonProperty]
    public string Path { get; set; }

    public eMessageType MessageType { get; } = eMessageType.GetPortFlatness;
}
