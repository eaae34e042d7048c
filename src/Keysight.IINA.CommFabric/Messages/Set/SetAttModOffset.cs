/*
 * Carries an integer Offset for a Path on the unit named by Id. The three marked fields are
 * serialized, while MessageType is not.
 */
using Newtonsoft.Json;

namespace Keysight.IINA.CommFabric.Messages;

[JsonObject(MemberSerialization.OptIn)]
public class SetAttModOffset : IMessagePayload
{
    [JsonProperty] public string Id { get; set; }
    [JsonProperty]
    public string Path { get; set; }
    [JsonProperty]
    public int Offset { get; set; }
    public eMessageType MessageType { get; } = eMessageType.SetAttModOffset;
}
