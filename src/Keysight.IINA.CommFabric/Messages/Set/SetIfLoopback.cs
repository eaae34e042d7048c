/*
 * Sets the Loopback flag for a Path on the unit named by Id. Id, Path and Loopback are serialized,
 * while MessageType is not.
 */
using Newtonsoft.Json;

namespace Keysight.IINA.CommFabric.Messages;

[JsonObject(MemberSerialization.OptIn)]
public class SetIfLoopback : IMessagePayload
{
    [JsonProperty] public string Id { get; set; }
    [JsonProperty]
    public string Path { get; set; }
    [JsonProperty] public bool Loopback { get; set; }
    public eMessageType MessageType { get; } = eMessageType.SetIfLoopback;
}
