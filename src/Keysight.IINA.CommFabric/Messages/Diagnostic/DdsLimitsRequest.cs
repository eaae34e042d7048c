/*
 * Asks for the limits of a named Property on a DDS channel; the channel number and the property
 * name are serialized.
 */
using Newtonsoft.Json;

namespace Keysight.IINA.CommFabric.Messages;

[JsonObject(MemberSerialization.OptIn)]
public class DdsLimitsRequest : IMessagePayload
{
    [JsonProperty]
    public int DdsChannel { get; set; }
    [JsonProperty]
    public string Property { get; set; }

    public eMessageType MessageType { get; } = eMessageType.DdsLimitsRequest;
}
