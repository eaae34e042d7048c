/*
 * Payload listing ports, each a set of string key and value pairs; a JSON array of objects fills
 * the list.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Keysight.IINA.CommFabric.Messages
{
    [JsonObject(MemberSerialization.OptIn)]
    public class PortConfiguration : IMessagePayload
    {
        [JsonProperty]
        public List<Dictionary<string,string>> Ports { get; set; }

        public eMessageType MessageType => eMessageType.PortConfiguration;
    }
}
