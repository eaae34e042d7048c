/*
 * Empty acknowledgement for sequence begin; it serializes as an empty JSON object.
 */
using Newtonsoft.Json;

namespace Keysight.IINA.CommFabric.Messages;

[JsonObject(MemberSerialization.OptIn)]
public class SequenceBeginAcknowledgement : IMessagePayload
{
    public eMessageType MessageType { get; } = eMessageType.SequenceBeginAcknowledgement;
}
