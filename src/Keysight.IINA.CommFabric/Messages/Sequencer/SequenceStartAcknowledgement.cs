/*
 * Empty acknowledgement for sequence start; it serializes as an empty JSON object.
 */
using Newtonsoft.Json;

namespace Keysight.IINA.CommFabric.Messages;

[JsonObject(MemberSerialization.OptIn)]
public class SequenceStartAcknowledgement : IMessagePayload
{
    public eMessageType MessageType { get; } = eMessageType.SequenceStartAcknowledgement;
}
