/*
 * Registration payload and its acknowledgement; opt-in serialization writes only the
 * [JsonProperty] members.
 */
using Newtonsoft.Json;

namespace Keysight.IINA.CommFabric.Messages
{
    [JsonObject(MemberSerialization.OptIn)]
    public class RegisterClient : IMessagePayload
    {
        [JsonProperty]
        public string Id { get; set; }

        [JsonProperty]
        public int Heads { get; set; }

        /// <summary>
        /// This property has no [JsonProperty], so the type tag stays out of the payload JSON and
        /// travels only in the enclosing message.
        /// </summary>
        public eMessageType MessageType => eMessageType.RegisterClient;
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class RegisterClientAcknowledgement : IMessagePayload
    {
        [JsonProperty]
        public string Id { get; set; }
        public eMessageType MessageType => eMessageType.RegisterAcknowledgement;
    }

}
