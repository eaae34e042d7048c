/*
 * Status reply with one string; shaped like the other status acknowledgement, so only the tag
 * tells them apart.
 */
using Newtonsoft.Json;

namespace Keysight.IINA.CommFabric.Messages
{
    [JsonObject(MemberSerialization.OptIn)]
    public class SystemStatusAcknowledgement : IMessagePayload
    {
        [JsonProperty]
        public string Status { get; set; }

        public eMessageType MessageType => eMessageType.SystemStatusAcknowledgement;
    }
}
