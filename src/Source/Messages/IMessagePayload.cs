/*
 * Payload contract: each class reports the type tag it travels under.
 */
using Newtonsoft.Json;

namespace Keysight.IINA.CommFabric.Messages
{
    [JsonObject(MemberSerialization.OptIn)]
    public interface IMessagePayload
    {
        eMessageType MessageType { get; }
    }
}
