/*
 * Selects a path for an eDirection on the unit named by Id, giving Path and a PathSelector string.
 * All four marked properties are serialized.
 */
using Newtonsoft.Json;

namespace Keysight.IINA.CommFabric.Messages;

[JsonObject(MemberSerialization.OptIn)]
public class SelectPath : IMessagePayload
{
    [JsonProperty]
    public eDirection Direction { get; set; }

    [JsonProperty]
    public string Id { get; set; }

    [JsonProperty]
    public string Path { get; set; }

    [JsonProperty]
    public string PathSelector { get; set; }

    public eMessageType MessageType { get; } = eMessageType.SelectPath;
}
