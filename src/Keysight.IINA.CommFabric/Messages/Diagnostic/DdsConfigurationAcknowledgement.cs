/*
 * Reports a DDS output state: whether output is enabled, its Frequency and its Amplitude. These
 * three fields form the serialized payload, and MessageType stays out.
 */
using Newtonsoft.Json;

namespace Keysight.IINA.CommFabric.Messages;

[JsonObject(MemberSerialization.OptIn)]
public class DdsConfigurationAcknowledgement : IMessagePayload
{
    [JsonProperty]
    public bool OutputEnabled { get; set; }
    [JsonProperty]
    public double Frequency { get; set; }
    [JsonProperty]
    public double Amplitude { get; set; }
    public eMessageType MessageType { get; } = eMessageType.DdsConfigurationAcknowledgement;
}
