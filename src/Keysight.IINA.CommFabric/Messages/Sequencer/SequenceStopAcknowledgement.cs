/*
 * Empty acknowledgement for sequence stop; it serializes as an empty JSON object.
 */
using Newtonsoft.Json;

namespace Keysight.IINA.CommFabric.Messages;

[JsonObject(MemberSerialization.OptIn)]
public class SequenceStopAcknowledgement : IMessagePayload
{
    public eMessageType MessageType { get; } = eMessageType.SequenceStopAcknowledgement;
}
