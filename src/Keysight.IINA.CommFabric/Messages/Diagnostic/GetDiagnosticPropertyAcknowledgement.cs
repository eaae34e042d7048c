/*
 * Answers a diagnostic property query with the property Name and its Value as strings, the only
 * serialized fields.
 */
using Newtonsoft.Json;

namespace Keysight.IINA.CommFabric.Messages;

[JsonObject(MemberSerialization.OptIn)]
public class GetDiagnosticPropertyAcknowledgement : IMessagePayload
{
    [JsonProperty]
    public string Name { get; set; }
    [JsonProperty]
    public string Value { get; set; }
    public eMessageType MessageType => eMessageType.GetDiagnosticPropertyAcknowledgement;
}
