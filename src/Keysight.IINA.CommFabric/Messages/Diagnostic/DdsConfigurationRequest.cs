/*
 * Addresses one DDS channel with a Query flag and OutputEnabled, Frequency and Amplitude values.
 * All five marked properties are serialized, while MessageType is not.
 */
using Newtonsoft.Json;

namespace Keysight.IINA.CommFabric.Messages;

[JsonObject(MemberSerialization.OptIn)]
public class DdsConfigurationRequest : IMessagePayload
{
    [JsonProperty]
    public int DdsChannel { get; set; }
    [JsonProperty]
    public bool Query { get; set; }
    [JsonProperty]
    public string OutputEnabled { get; set; }
    [JsonProperty]
    public double Frequency { get; set; }
    [JsonProperty]
    public double Amplitude { get; set; }


    public eMessageType MessageType { get; } = eMessageType.DdsConfigurationRequest;
}
