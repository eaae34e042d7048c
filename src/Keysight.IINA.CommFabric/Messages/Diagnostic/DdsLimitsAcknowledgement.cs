/*
 * Returns a Minimum and a Maximum as doubles for a DDS limits query; only these two bounds are
 * serialized.
 */
using Newtonsoft.Json;

namespace Keysight.IINA.CommFabric.Messages;

[JsonObject(MemberSerialization.OptIn)]
public class DdsLimitsAcknowledgement : IMessagePayload
{
    [JsonProperty]
    public double Minimum { get; set; }
    [JsonProperty]
    public double Maximum { get; set; }
    public eMessageType MessageType { get; } = eMessageType.DdsLimitsAcknowledgement;
}
