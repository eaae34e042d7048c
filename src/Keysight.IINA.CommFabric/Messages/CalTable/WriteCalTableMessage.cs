/*
 * Carries values to write into a numbered cal table between StartIndex and EndIndex, plus an empty
 * acknowledgement. Only the request is opt-in, so it sends just its four marked properties.
 */
using Newtonsoft.Json;

namespace Keysight.IINA.CommFabric.Messages;

[JsonObject(MemberSerialization.OptIn)]
public class WriteCalTableMessage : IMessagePayload
{
    [JsonProperty]
    public int Table { get; set; }
    [JsonProperty]
    public int StartIndex { get; set; }
    [JsonProperty]
    public int EndIndex { get; set; }
    [JsonProperty]
    public double[] Values { get; set; }
    public eMessageType MessageType { get; } = eMessageType.WriteCalTable;
}

public class WriteCalTableAcknowledgement : IMessagePayload
{
    /// <summary>
    /// Default serialization makes MessageType the only property this acknowledgement writes.
    /// </summary>
    public eMessageType MessageType { get; } = eMessageType.WriteCalTableAcknowledgement;
}
