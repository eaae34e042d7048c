/*
 * Carries a request naming a numbered cal table and a CalTableOp, plus an acknowledgement holding
 * an error string. Neither class is opt-in, so every public property, MessageType included, is
 * written to JSON.
 */
using Newtonsoft.Json;

namespace Keysight.IINA.CommFabric.Messages;

public class ManageCalTableMessage : IMessagePayload
{
    [JsonProperty]
    public int Table { get; set; }
    [JsonProperty]
    public CalTableOp Operation { get; set; }
    public eMessageType MessageType { get; } = eMessageType.ManageCalTableMessage;
}

public class ManageCalTableAcknowledgement : IMessagePayload
{
    [JsonProperty]
    public string ErrorString { get; set; }
    public eMessageType MessageType { get; } = eMessageType.ManageCalTableAcknowledgement;
}
