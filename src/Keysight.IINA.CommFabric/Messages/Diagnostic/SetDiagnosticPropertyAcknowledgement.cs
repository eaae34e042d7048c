/*
 * Empty acknowledgement for setting a diagnostic property; it serializes as an empty JSON object.
 */
using Newtonsoft.Json;

namespace Keysight.IINA.CommFabric.Messages;

[JsonObject(MemberSerialization.OptIn)]
public class SetDiagnosticPropertyAcknowledgement : IMessagePayload
{
    public eMessageType MessageType => eMessageType.SetDiagnosticPropertyAcknowledgement;
}
