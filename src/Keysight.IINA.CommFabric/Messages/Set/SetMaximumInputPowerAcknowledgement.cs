/*
 * Empty acknowledgement for setting maximum input power; it serializes as an empty JSON object.
 */
using Newtonsoft.Json;

namespace Keysight.IINA.CommFabric.Messages;

[JsonObject(MemberSerialization.OptIn)]
public class SetMaximumInputPowerAck : IMessagePayload
{
    public eMessageType MessageType { get; } = eMessageType.SetMaximumInputPowerAcknowledgement;
}
