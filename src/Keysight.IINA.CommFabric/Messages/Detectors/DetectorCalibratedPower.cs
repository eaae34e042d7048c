/*
 * Names a detector reading by eDirection, Id, Path and Frequency. Opt-in serialization sends
 * exactly these four fields, while MessageType is set per instance and never serialized.
 */
using Newtonsoft.Json;

namespace Keysight.IINA.CommFabric.Messages;

[JsonObject(MemberSerialization.OptIn)]
public class DetectorCalibratedPower : IMessagePayload
{
    [JsonProperty]
    public eDirection Direction { get; set; }

    [JsonProperty]
    public string Id { get; set; }

    [JsonProperty]
    public string Path { get; set; }
    [JsonProperty]
    public double Frequency { get; set; }
    public eMessageType MessageType { get; } = eMessageType.DetectorCalibratedPower;
}
