/*
 * Empty acknowledgement for clock resynchronization; opt-in with no marked properties, so it
 * serializes as an empty JSON object.
 */
using Newtonsoft.Json;

namespace Keysight.IINA.CommFabric.Messages;

[JsonObject(MemberSerialization.OptIn)]
public class ResynchronizeClocksAcknowledgement : IMessagePayload
{
    public eMessageType MessageType => eMessageType.ResynchronizeClocksAcknowledgement;
}
