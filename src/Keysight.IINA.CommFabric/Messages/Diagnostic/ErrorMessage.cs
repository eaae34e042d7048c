/*
 * Carries an error's Message and StackTrace as text; only these two strings are serialized.
 */
using Newtonsoft.Json;

namespace Keysight.IINA.CommFabric.Messages;

[JsonObject(MemberSerialization.OptIn)]
public class ErrorMessage : IMessagePayload
{
    [JsonProperty]
    public string Message { get; set; }

    [JsonProperty]
    public string StackTrace { get; set; }

    public eMessageType MessageType { get; }
}
