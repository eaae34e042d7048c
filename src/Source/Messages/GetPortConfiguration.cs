/*
 * Request payload carrying only an Id; the read-only MessageType tag is left out of its JSON.
 */
using Newtonsoft.Json;

namespace Keysight.IINA.CommFabric.Messages
{
    [JsonObject(MemberSerialization.OptIn)]
    public class GetPortConfiguration : IMessagePayload
    {
        [JsonProperty]
        public string Id { get; set; }

        public eMessageType MessageType => eMessageType.GetPortConfiguration;
    }
}
