/*
 * Carries a maximum input power Level as a double, the only serialized field.
 */
using Newtonsoft.Json;

namespace Keysight.IINA.CommFabric.Messages;

[JsonObject(MemberSerialization.OptIn)]
public class SetMaximumInputPower : IMessagePayload
{
    [JsonProperty]
    public double Level { get; set; }
    public eMessageType MessageType { get; } = eMessageType.SetMaximumInputPower;
}
