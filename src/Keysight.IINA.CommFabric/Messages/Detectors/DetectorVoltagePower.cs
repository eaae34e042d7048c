/*
 * Pairs a detector Voltage with a Power value; only these two doubles are serialized, not
 * MessageType.
 */
using Newtonsoft.Json;

namespace Keysight.IINA.CommFabric.Messages;

[JsonObject(MemberSerialization.OptIn)]
public class DetectorVoltagePower : IMessagePayload
{
    [JsonProperty]
    public double Voltage { get; set; }
    [JsonProperty]
    public double Power { get; set; }
    public eMessageType MessageType { get; } = eMessageType.DetectorVoltagePower;
}
