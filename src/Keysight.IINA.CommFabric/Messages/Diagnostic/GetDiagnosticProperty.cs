/*
 * Asks for a diagnostic property by Name; MessageType is expression-bodied, so it is computed on
 * each read rather than stored.
 */
using Newtonsoft.Json;

namespace Keysight.IINA.CommFabric.Messages;

[JsonObject(MemberSerialization.OptIn)]
public class GetDiagnosticProperty : IMessagePayload
{
    [JsonProperty]
    public string Name { get; set; }

    public eMessageType MessageType => eMessageType.GetDiagnosticProperty;
}
