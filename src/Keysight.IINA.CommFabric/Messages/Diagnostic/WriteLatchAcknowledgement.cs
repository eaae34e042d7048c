/*
 * Empty acknowledgement for a latch write; it serializes as an empty JSON object.
 */
using Newtonsoft.Json;

namespace Keysight.IINA.CommFabric.Messages;

[JsonObject(MemberSerialization.OptIn)]
public class WriteLatchAcknowledgement : IMessagePayload
{
    public eMessageType MessageType { get; } = eMessageType.WriteLatchAcknowledgement;
}
