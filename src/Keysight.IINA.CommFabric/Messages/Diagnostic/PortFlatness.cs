/*
 * Returns port flatness as a HasFlatness flag plus Frequency and Offsets arrays. All three are
 * serialized, and the arrays are written as JSON number arrays.
 */
using Newtonsoft.Json;

namespace Keysight.IINA.CommFabric.Messages;

[JsonObject(MemberSerialization.OptIn)]
public class PortFlatness : IMessagePayload
{
    [JsonProperty]
    public bool HasFlatness { get; set; }

    [JsonProperty]
    public double[] Frequency { get; set; }

    [JsonProperty]
    public double[] Offsets { get; set; }

    public eMessageType MessageType { get; } = eMessageType.PortFlatness;
}
