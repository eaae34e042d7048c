/*
 * Empty acknowledgement for a latch lock write; it serializes as an empty JSON object.
 */
using Newtonsoft.Json;

namespace Keysight.IINA.CommFabric.Messages;

[JsonObject(MemberSerialization.OptIn)]
public class WriteLatchLockAcknowledgement : IMessagePayload
{
    public eMessageType MessageType { get; } = eMessageType.WriteLatchLockAcknowledgement;
}
