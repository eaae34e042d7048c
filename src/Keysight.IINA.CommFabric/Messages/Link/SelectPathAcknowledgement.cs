/*
 * Reports whether path selection succeeded, along with an ErrorMessage string. Both fields are
 * serialized, while MessageType is not.
 */
using Newtonsoft.Json;

namespace Keysight.IINA.CommFabric.Messages;

[JsonObject(MemberSerialization.OptIn)]
public class SelectPathAcknowledgement : IMessagePayload
{
    [JsonProperty]
    public bool Success { get; set; }

    [JsonProperty]
    public string ErrorMessage { get; set; }

    public eMessageType MessageType { get; } = eMessageType.SelectPathAcknowledgement;
}
