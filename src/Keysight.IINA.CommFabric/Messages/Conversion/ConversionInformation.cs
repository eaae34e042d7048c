/*
 * Reports a conversion setup: IF and LO frequencies, a level and whether the spectrum is inverted.
 * Only these four marked properties are serialized, not MessageType.
 */
using Newtonsoft.Json;

namespace Keysight.IINA.CommFabric.Messages;

[JsonObject(MemberSerialization.OptIn)]
public class ConversionInformation : IMessagePayload
{
    [JsonProperty]
    public double IfFrequency { get; set; }
    [JsonProperty]
    public double LoFrequency { get; set; }
    [JsonProperty]
    public double Level { get; set; }
    [JsonProperty]
    public bool SpectrumInverted { get; set; }
    public eMessageType MessageType { get; } = eMessageType.ConversionInformation;
}
