/*
 * Empty acknowledgement for sequence end; it serializes as an empty JSON object.
 */
using Newtonsoft.Json;

namespace Keysight.IINA.CommFabric.Messages;

[JsonObject(MemberSerialization.OptIn)]
public class SequenceEndAcknowledgement : IMessagePayload
{
    public eMessageType MessageType { get; } = eMessageType.SequenceEndAcknowledgement;
}
