/*
 * Status reply with one string; shaped like SystemStatusAcknowledgement, so only the message type
 * tag tells them apart.
 */
using Newtonsoft.Json;

namespace Keysight.IINA.CommFabric.Messages
{
    [JsonObject(MemberSerialization.OptIn)]
    public class SystemStatusE7770Acknowledgement : IMessagePayload
    {
        [JsonProperty]
        public string Status { get; set; }

        public eMessageType MessageType => eMessageType.SystemStatusE7770Acknowledgement;
    }
}
