/*
 * Returns latch names as a string array, tagged with the GetLatchNamesAcknowledgement message
 * type.
 */
using Newtonsoft.Json;

namespace Keysight.IINA.CommFabric.Messages;

[JsonObject(MemberSerialization.OptIn)]
public class GetLatchNamesResponse : IMessagePayload
{
    [JsonProperty]
    public string[] Names { get; set; }
    public eMessageType MessageType { get; } = eMessageType.GetLatchNamesAcknowledgement;
}
